/*
 * Declares serializable enums for flow stages, ActeEvenType event kinds, play modes and stop
 * triggers; being serializable lets Unity store them in inspector fields.
 */
using UnityEngine;

[System.Serializable]
public enum FlowState
{
    Flow_None,
    Flow_Loading,
    Flow_WakingUp,
    Flow_WaitObjectiveCompletion,
    Flow_WaitForBed,
    Flow_FallAsleep,
    Flow_GoToNextAct,
    Flow_EndGame
}

[System.Serializable]
public enum ActeEvenType
{
    Type_None,
    Type_Audio,
    Type_Visual,
    Type_Open_Eyes,
    Type_Close_Eyes,
    Type_PlayAllAlteredSound,
    Type_Wait
}

[System.Serializable]
public enum PlayType
{
    Type_None,
    Type_OneShot,
    Type_Loop
}

[System.Serializable]
public enum StopType
{
    Type_None,
    Type_Interaction
}

/*
 * Drives the game's acts as a state machine. Start parses the serialized JSON into ActesData and
 * enters loading, which feeds the current act's objectives and events to ObjectiveManager,
 * RoomManager and ActeEventManager. Update then moves through waking up, waiting for objectives,
 * waiting for bed, falling asleep and next act. Timed phases advance by polling
 * ActeEventManager.AllEventDone, and player-driven phases advance on EventManager callbacks. After
 * the last act it plays the end-game events and reloads scene 0.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

[System.Serializable]
public class Objective
{
    public string sObjectName;
    public string text;
    public bool bCompleted;
}

[System.Serializable]
public class ActeEvent
{
    /// <summary>
    /// Selects the FlowManager state in which ActeEventManager plays this event.
    /// </summary>
    public FlowState flowState;
    public ActeEvenType type;
    public string file;

    // Variable usable for case Type_Visual
    public string roomName;
    public string targetObject;
    public string spriteType;

    // Variable usable for case Type_Audio
    public PlayType occurence;
    /// <summary>
    /// The meaning depends on type: sound length for audio (0 or less means untimed), fade time for
    /// an apparition, and delay for Type_Wait.
    /// </summary>
    public float duration;
    public float volume;

    // Variable for sound and visual to when they need to stop
    public StopType stop_type;
    public string stop_target;

    /// <summary>
    /// These are runtime flags rather than data; LoadActeEvent resets both each time an act is
    /// loaded.
    /// </summary>
    public bool completed;
    public bool stoped;
}

[System.Serializable]
public class Acte
{
    public int index;
    public Objective[] objectives;
    public ActeEvent[] acteEvents;

    /// <summary>
    /// Creates one uncompleted Objective per name, sets index to 0, and leaves acteEvents null.
    /// </summary>
    public Acte(string[] objName)
    {
        index = 0;
        objectives = new Objective[objName.Length];
        for(int i = 0; i < objName.Length; i++)
        {
            Objective obj = new Objective();
            obj.sObjectName = objName[i];
            obj.bCompleted = false;
            objectives[i] = obj;
        }
    }

}

[System.Serializable]
public class ActesData
{
    public Acte[] acteDatas;
}

public class FlowManager : MonoBehaviour
{
    /// <summary>
    /// Starts true, is cleared on loading, and is set again only on entering
    /// WaitObjectiveCompletion, so players cannot interact while waking up or falling asleep.
    /// </summary>
    private bool interactionOn = true;
    private static FlowManager instance;
    [SerializeField]
    private FlowState flowState;

    /// <summary>
    /// This is 1-based: act N reads acteDatas[N - 1]. Start forces it to 1 whatever the Inspector
    /// holds.
    /// </summary>
    [SerializeField]
    private int currentActe;
    [SerializeField]
    private TextAsset jsonFile;
    private ActesData actesData;



    public static FlowManager Instance
    {
        get
        {
            return instance;
        }
    }

    public bool InteractionOn
    {
        get
        {
            return interactionOn;
        }
    }

    void Awake()
    {
        // If there is an instance, and it's not me, delete myself.
        if (instance != null)
        {
            Destroy(this);
            return;
        }
        instance = this;
    }

    // Start is called before the first frame update
    void Start()
    {
        currentActe = 1;
        EventManager.Instance.OnObjectiveCompleted += OnObjectiveCompleted;
        EventManager.Instance.OnCancelObjectiveCompleted += OnCancelObjectiveCompleted;
        EventManager.Instance.OnGoToBed += OnGoToBed;
        EventManager.Instance.OnEyesClosed += OnEyesClosed;
        EventManager.Instance.OnEyesOpen += OnEyesOpen;

        // JsonUtility needs the top-level JSON object to match ActesData, with an acteDatas array
        // of acts.
        actesData = JsonUtility.FromJson<ActesData>(jsonFile.text);
        Debug.Log(actesData.acteDatas.Length);

        // This requires the other singletons' Awake to have run, because loading calls the
        // ObjectiveManager, RoomManager and ActeEventManager instances at once.
        EnterState(FlowState.Flow_Loading);
    }

    private void OnDestroy()
    {
        if (EventManager.Instance)
        {
            EventManager.Instance.OnObjectiveCompleted -= OnObjectiveCompleted;
            EventManager.Instance.OnCancelObjectiveCompleted -= OnCancelObjectiveCompleted;
            EventManager.Instance.OnGoToBed -= OnGoToBed;
            EventManager.Instance.OnEyesClosed -= OnEyesClosed;
            EventManager.Instance.OnEyesOpen -= OnEyesOpen;
        }
    }
    // Update is called once per frame
    void Update()
    {
        UpdateState();
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            // Escape returns to scene 0 from any state.
            SceneManager.LoadScene(0);
        }
    }

    void EnterState(FlowState newState)
    {
        // ExitState runs for the previous state first. Leaving GoToNextAct is the only exit with
        // an action, and it resets objectives before the next load.
        ExitState();
        flowState = newState;
        switch (flowState)
        {
            case FlowState.Flow_Loading:
                interactionOn = false;
                ObjectiveManager.Instance.LoadObjective(actesData.acteDatas[currentActe-1].objectives);
                RoomManager.Instance.DisableAllRooms();
                RoomManager.Instance.SetObjectText(actesData.acteDatas[currentActe - 1].objectives);
                ActeEventManager.Instance.LoadActeEvent(actesData.acteDatas[currentActe - 1].acteEvents);
                EventManager.Instance.LaunchEventEnterRoom("bedroom");
                break;
            case FlowState.Flow_WakingUp:
                ActeEventManager.Instance.StartEvents(FlowState.Flow_WakingUp);
                break;
            case FlowState.Flow_WaitObjectiveCompletion:
                interactionOn = true;
                ActeEventManager.Instance.StartEvents(FlowState.Flow_WaitObjectiveCompletion);
                break;
            case FlowState.Flow_WaitForBed:
                ActeEventManager.Instance.StartEvents(FlowState.Flow_WaitForBed);
                break;
            case FlowState.Flow_FallAsleep:
                interactionOn = false;
                ActeEventManager.Instance.StartEvents(FlowState.Flow_FallAsleep);
                break;
            case FlowState.Flow_GoToNextAct:
                ActeEventManager.Instance.StartEvents(FlowState.Flow_GoToNextAct);
                // This is incremented after the events start, and the next Update compares it with
                // the act count. Example with 3 acts: leaving act 3 makes it 4, which is greater
                // than 3, so EndGame follows.
                currentActe++;
                break;
            case FlowState.Flow_EndGame:
                // EndGame events are looked up in the array loaded last, which is the final act's
                // acteEvents.
                ActeEventManager.Instance.StartEvents(FlowState.Flow_EndGame);
                break;
            default:
                break;
        }
        Debug.Log(string.Format("Enter state {0}", flowState));
    }

    void ExitState()
    {
        switch (flowState)
        {
            case FlowState.Flow_Loading:
                break;
            case FlowState.Flow_WakingUp:
                break;
            case FlowState.Flow_WaitObjectiveCompletion:
                break;
            case FlowState.Flow_WaitForBed:
                break;
            case FlowState.Flow_FallAsleep:
                break;
            case FlowState.Flow_GoToNextAct:
                ObjectiveManager.Instance.ResetData();
                break;
            case FlowState.Flow_EndGame:
                break;
            default:
                break;
        }
    }

    void UpdateState()
    {
        switch (flowState)
        {
            case FlowState.Flow_Loading:
                // Loading finishes on the very next frame, since all its work is done in
                // EnterState.
                EnterState(FlowState.Flow_WakingUp);
                break;
            case FlowState.Flow_WakingUp:
                if (ActeEventManager.Instance.AllEventDone(FlowState.Flow_WakingUp))
                {
                    EnterState(FlowState.Flow_WaitObjectiveCompletion);
                }

                break;
            // These two states wait for EventManager callbacks instead of polling.
            case FlowState.Flow_WaitObjectiveCompletion:
                break;
            case FlowState.Flow_WaitForBed:
                break;
            case FlowState.Flow_FallAsleep:
                if (ActeEventManager.Instance.AllEventDone(FlowState.Flow_FallAsleep))
                {
                    EnterState(FlowState.Flow_GoToNextAct);
                }
                break;
            case FlowState.Flow_GoToNextAct:
                // This stops only interaction-stopped pending sounds, and does so before the next
                // act's events are loaded.
                ActeEventManager.Instance.StopAllEvents();
                if (currentActe > actesData.acteDatas.Length)
                {
                    EnterState(FlowState.Flow_EndGame);
                }
                else
                {
                    EnterState(FlowState.Flow_Loading);
                }
                break;
            case FlowState.Flow_EndGame:
                if (ActeEventManager.Instance.AllEventDone(FlowState.Flow_EndGame))
                {
                    // Revenir à l'ecran titre
                    SceneManager.LoadScene(0);
                }
                break;
            default:
                break;
        }
    }

    #region CallBack

    void OnObjectiveCompleted()
    {
        // Objective callbacks act only in the matching waiting state, so late or repeated events
        // in other states are ignored.
        if (flowState == FlowState.Flow_WaitObjectiveCompletion)
        {
            EnterState(FlowState.Flow_WaitForBed);
        }
    }

    void OnCancelObjectiveCompleted()
    {
        if (flowState == FlowState.Flow_WaitForBed)
        {
            EnterState(FlowState.Flow_WaitObjectiveCompletion);
        }
    }

    void OnGoToBed()
    {
        // In any other state the bed request is only logged; DiegeticTextManager shows its own
        // message on the same event.
        if (flowState == FlowState.Flow_WaitForBed)
        {
            EnterState(FlowState.Flow_FallAsleep);
        }
        else
        {
            Debug.Log("Cant go to bed yet");
        }
    }

    void OnEyesClosed()
    {
    
    }

    void OnEyesOpen()
    {
    
    }

    #endregion
}

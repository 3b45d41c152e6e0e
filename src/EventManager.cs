/*
 * Central hub of C# events that game objects raise and listen to, with objects and rooms
 * identified by name strings. Each Launch method invokes its event only when it has subscribers,
 * so raising an event with no listener does nothing. Handlers run synchronously in subscription
 * order. So a listener that changes state, as FlowManager does, has finished before the Launch
 * call returns.
 */
using UnityEngine;
using System;

public class EventManager : MonoBehaviour
{
    private static EventManager instance;
    public static EventManager Instance
    {
        get
        {
            return instance;
        }
    }

    /// <summary>
    /// The string is the object's name and the bool is its on state at the moment of interaction.
    /// </summary>
    public event Action<string, bool> OnInteractWithObject;
    public event Action<string> OnLeaveRoom;
    public event Action<string> OnEnterRoom;
    public event Action OnObjectiveCompleted;
    public event Action OnCancelObjectiveCompleted;
    public event Action OnGoToBed;
    public event Action<string> OnAlterHouseObject;
    public event Action OnEyesClosed;
    public event Action OnEyesOpen;
    /// <summary>
    /// Raised by ActeEventManager for Type_PlayAllAlteredSound events.
    /// </summary>
    public event Action PlayAllAlteredSound;

    void Awake()
    {
        // If there is an instance, and it's not me, delete myself.
        if (instance != null)
        {
            // Only this component is destroyed; the first instance keeps the slot.
            Destroy(this);
            return;
        }
        instance = this;
    }

    private void OnDestroy()
    {
        // Clearing only when this is the registered instance keeps a destroyed duplicate from
        // wiping the live one. Subscribers test Instance in their own OnDestroy for the same
        // reason.
        if (instance == this) instance = null;
    }

    // Update is called once per frame
    void Update()
    {
        
    }


    public void LaunchEventInteractWithObject(string name, bool isOn)
    {
        if (OnInteractWithObject != null)
            OnInteractWithObject(name, isOn);
    }

    public void LaunchEventLeaveRoom(string name)
    {
        if (OnLeaveRoom != null)
            OnLeaveRoom(name);
    }

    public void LaunchEventEnterRoom(string name)
    {
        if (OnEnterRoom != null)
            OnEnterRoom(name);
    }

    public void LaunchEventObjectiveCompleted()
    {
        if (OnObjectiveCompleted != null)
            OnObjectiveCompleted();
    }

    public void LaunchEventCancelObjectiveCompleted()
    {
        if (OnCancelObjectiveCompleted != null)
            OnCancelObjectiveCompleted();
    }

    public void LaunchEventOnGoToBed()
    {
        if (OnGoToBed != null)
            OnGoToBed();
    }

    public void LaunchEventOnAlterHouseObject(string name)
    {
        if (OnAlterHouseObject != null)
            OnAlterHouseObject(name);
    }


    public void LaunchEventOnEyesOpen()
    {
        if (OnEyesOpen != null)
            OnEyesOpen();
    }

    public void LaunchEventOnEyesClosed()
    {
        if (OnEyesClosed != null)
            OnEyesClosed();
    }

    public void LaunchEventPlayAllAlteredSound()
    {
        if (PlayAllAlteredSound != null)
            PlayAllAlteredSound();
    }
}

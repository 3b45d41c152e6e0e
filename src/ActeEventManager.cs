/*
 * Runs the scripted events of one act for a given flow state, one at a time in array order, and
 * tracks which are done so FlowManager can poll AllEventDone before moving on. LoadActeEvent must
 * be called first: it stores the act's array, clears the completion and stop flags, and empties
 * the pending list. StartEvents launches a coroutine that repeatedly picks the first incomplete
 * event of that state and dispatches it to the audio, room, apparition, eye or event singletons.
 * It then marks the event completed and waits at least a frame. Looping or untimed sounds that end
 * on interaction are kept as pending and stopped when EventManager reports a matching object
 * interaction, or when StopAllEvents runs.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ActeEventManager : MonoBehaviour
{
    private static ActeEventManager instance;

    public static ActeEventManager Instance
    {
        get
        {
            return instance;
        }
    }

    /// <summary>
    /// The current act's events, shared by every running coroutine and by AllEventDone. It is null
    /// until LoadActeEvent is called, so the lookups below need that call first.
    /// </summary>
    private ActeEvent[] acteEvents;

    /// <summary>
    /// Holds only sounds started without a timed end whose stop_type is Type_Interaction, and is
    /// cleared on every LoadActeEvent.
    /// </summary>
    List<ActeEvent> pendingEvents = new List<ActeEvent>();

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

    /// <summary>
    /// Subscribing in Start rather than Awake relies on EventManager's Awake having already set its
    /// Instance.
    /// </summary>
    private void Start()
    {
        // On écoute l'event pour interagir avec les objets
        EventManager.Instance.OnInteractWithObject += CatchInteractObjectEvent;
    }

    // Do not forget to unsubscribe to delegates
    private void OnDestroy()
    {
        // Unity's overloaded bool check is false once EventManager has been destroyed, so teardown
        // order does not matter here.
        if (EventManager.Instance)
        {
            EventManager.Instance.OnInteractWithObject -= CatchInteractObjectEvent;
        }
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    /// <summary>
    /// The flags must be reset because the same ActeEvent objects are reused if an act is loaded
    /// again; without this, FindNextEvent would skip events already marked completed.
    /// </summary>
    public void LoadActeEvent(ActeEvent[] acteEvents)
    {
        this.acteEvents = acteEvents;
        pendingEvents.Clear();
        for (int i = 0; i < this.acteEvents.Length; i++)
        {
            this.acteEvents[i].completed = false;
            this.acteEvents[i].stoped = false;
        }
    }

    public void StartEvents(FlowState flowState)
    {
        StartCoroutine(StartEventsCoroutine(flowState));
    }

    public void StopAllEvents()
    {
        for (int i = 0; i < pendingEvents.Count; i++)
        {
            StopEvent(pendingEvents[i]);
        }
    }

    /// <summary>
    /// Every branch sets completed before FindNextEvent runs again, so the loop always advances.
    /// The yield at the bottom means at most one event is dispatched per frame.
    /// </summary>
    IEnumerator StartEventsCoroutine(FlowState flowState)
    {
        // On process les ActeEvent dans l'ordre
        ActeEvent currentEvent = FindNextEvent(flowState);
        while (currentEvent != null)
        {
            switch (currentEvent.type)
            {
                case ActeEvenType.Type_Audio:
                    // Example: a non-looping event with duration 3 plays with a 3 s stop scheduled
                    // by AudioManager, and this coroutine waits 3 s. A looping event, or one with
                    // duration 0, passes -1, so no stop is scheduled and the next event follows at
                    // once.
                    bool audioloop = (currentEvent.occurence == PlayType.Type_Loop);
                    float duration = -1.0f;
                    if (!audioloop && currentEvent.duration > 0.0f)
                    {
                        duration = currentEvent.duration;
                    }
                    AudioManager.Instance.PlaySound(currentEvent.file, audioloop, currentEvent.volume, duration);
                    if (audioloop || duration <= 0)
                    {
                        // The event is marked completed at once so an untimed sound does not hold
                        // up the sequence; AddPendingEvent keeps it only if it ends on
                        // interaction.
                        AddPendingEvent(currentEvent);
                        currentEvent.completed = true;
                    }
                    else
                    {
                        yield return new WaitForSeconds(duration);
                        currentEvent.completed = true;
                    }

                    break;
                case ActeEvenType.Type_Visual:
                    // When a room is found, spriteType picks which sprite slot is set, and any
                    // other value sets nothing. When no room is found, only the "apparition" type
                    // has an effect, and it uses duration as the fade time.
                    RoomController room = RoomManager.Instance.GetRoom(currentEvent.roomName);
                    if (room != null)
                    {
                        if (currentEvent.spriteType == null)
                        {
                            room.SetObjectSprite(currentEvent.targetObject, SpriteManager.Instance.GetSprite(currentEvent.file));
                        }
                        else if (currentEvent.spriteType == "normal")
                        {
                            room.SetObjectSpriteNormal(currentEvent.targetObject, SpriteManager.Instance.GetSprite(currentEvent.file));
                        }
                        else if (currentEvent.spriteType == "altered")
                        {
                            room.SetObjectSpriteAltered(currentEvent.targetObject, SpriteManager.Instance.GetSprite(currentEvent.file));
                        }
                    }
                    else
                    {
                        if (currentEvent.spriteType == "apparition")
                        {
                            ApparitionManager.Instance.ActiveApparition(currentEvent.targetObject, SpriteManager.Instance.GetSprite(currentEvent.file), currentEvent.duration);
                        }
                    }
                        
                    currentEvent.completed = true;
                    break;
                case ActeEvenType.Type_Open_Eyes:
                    EyeController.Instance.OpenEyes();
                    currentEvent.completed = true;
                    break;
                case ActeEvenType.Type_Close_Eyes:
                    EyeController.Instance.CloseEyes();
                    currentEvent.completed = true;
                    break;
                case ActeEvenType.Type_PlayAllAlteredSound:
                    EventManager.Instance.LaunchEventPlayAllAlteredSound();
                    currentEvent.completed = true;
                    break;
                case ActeEvenType.Type_Wait:
                    yield return new WaitForSeconds(currentEvent.duration);
                    currentEvent.completed = true;
                    break;
                default:
                    currentEvent.completed = true;
                    break;
            }

            if (currentEvent.completed)
            {
                currentEvent = FindNextEvent(flowState);
            }
            yield return null;
        }
    }

    /// <summary>
    /// Returns the first incomplete event of the state in array order, or null once all are done,
    /// which ends the coroutine loop.
    /// </summary>
    private ActeEvent FindNextEvent(FlowState flowState)
    {
        for (int i = 0; i < acteEvents.Length; i++)
        {
            if (acteEvents[i].flowState == flowState && !acteEvents[i].completed)
            {
                return acteEvents[i];
            }
        }
        return null;
    }

    // Renvoie true si tous les events du flowState sont effectués
    public bool AllEventDone(FlowState flowState)
    {
        // A state with no events counts as done immediately, so FlowManager moves past it on its
        // next poll.
        for (int i = 0; i < acteEvents.Length; i++)
        {
            if (acteEvents[i].flowState == flowState && !acteEvents[i].completed)
            {
                return false;
            }
        }

        return true;
    }

    void AddPendingEvent(ActeEvent acteEvent)
    {
        // Any other stop type is dropped here, so StopAllEvents and CatchInteractObjectEvent never
        // see it.
        if (acteEvent.stop_type != StopType.Type_Interaction)
        {
            return;
        }

        pendingEvents.Add(acteEvent);
    }

    void CatchInteractObjectEvent(string objName, bool objIsOn)
    {
        foreach (ActeEvent evt in pendingEvents)
        {
            // The stoped flag makes each pending event stop at most once per load.
            if (!evt.stoped && evt.stop_type == StopType.Type_Interaction && evt.stop_target == objName)
            {
                StopEvent(evt);
                evt.stoped = true;
            }
        }
    }

    /// <summary>
    /// Only audio events have a stop action, which stops every source whose clip name equals the
    /// event's file; all other types fall through with no effect.
    /// </summary>
    void StopEvent(ActeEvent acteEvent)
    {
        switch (acteEvent.type)
        {
            case ActeEvenType.Type_Audio:
                AudioManager.Instance.StopSound(acteEvent.file);
                break;
            case ActeEvenType.Type_Visual:
                break;
            case ActeEvenType.Type_Open_Eyes:
                break;
            case ActeEvenType.Type_Close_Eyes:
                break;
            default:
                break;
        }
    }
}

/*
 * Tracks completion of the objective list passed to LoadObjective, driven by the
 * interact-with-object event. Switching a listed object off completes its objective, and switching
 * it back on undoes it. Events fire when the count reaches the full list length or drops back from
 * it. Loading also raises an alter event per objective name so those objects begin altered.
 */
using UnityEngine;

public class ObjectiveManager : MonoBehaviour
{
    private static ObjectiveManager instance;
    public static ObjectiveManager Instance { get { return instance; } }

    [SerializeField] private Objective[] objectiveList;
    private int completedObjectiveCount = 0;

    private bool bAllObjectiveCompleted;
    public bool IsAllObjectiveCompleted { get { return bAllObjectiveCompleted; } }

    void Awake()
    {
        if (instance != null) Destroy(this);
        else instance = this;
    }

    void Start()
    {
        EventManager.Instance.OnInteractWithObject += OnInteractWithObject;
    }

    void OnDestroy()
    {
        if (EventManager.Instance) EventManager.Instance.OnInteractWithObject -= OnInteractWithObject;
    }

    public void LoadObjective(Objective[] objectives)
    {
        completedObjectiveCount = 0;
        bAllObjectiveCompleted = false;

        // The caller's array is kept, so bCompleted writes below change its elements.
        objectiveList = objectives;

        foreach (Objective obj in objectiveList)
        {
            EventManager.Instance.LaunchEventOnAlterHouseObject(obj.sObjectName);
        }
    }

    public void ResetData()
    {
        objectiveList = null;
        completedObjectiveCount = 0;
        bAllObjectiveCompleted = false;
    }

    private void OnInteractWithObject(string name, bool isOn)
    {
        // Before a load or after ResetData every interaction, including the bed, is ignored.
        if (objectiveList == null) return;

        // The bed triggers going to bed whether or not it is in the list.
        if (name == "bed_bedroom")
        {
            EventManager.Instance.LaunchEventOnGoToBed();
            return;
        }

        // The loop does not stop at a match, so duplicate names each update their own entry.
        for (int i = 0; i < objectiveList.Length; ++i)
        {
            if (objectiveList[i].sObjectName == name)
            {

                // The bCompleted checks stop repeated switches from counting twice.
                if (!isOn && !objectiveList[i].bCompleted)
                {
                    objectiveList[i].bCompleted = true;
                    ++completedObjectiveCount;

                    if (completedObjectiveCount == objectiveList.Length)
                    {
                        AllObjectiveCompleted();
                    }
                }
                else if (isOn && objectiveList[i].bCompleted)
                {
                    objectiveList[i].bCompleted = false;
                    --completedObjectiveCount;

                    // Cancel fires only when dropping from complete to one short: with 3
                    // objectives, count 3→2 fires it, but 2→1 does not.
                    if (completedObjectiveCount == objectiveList.Length - 1)
                    {
                        CancelObjectiveCompleted();
                    }
                }
            }
        }
    }

    private void AllObjectiveCompleted()
    {
        bAllObjectiveCompleted = true;
        EventManager.Instance.LaunchEventObjectiveCompleted();
    }

    private void CancelObjectiveCompleted()
    {
        bAllObjectiveCompleted = false;
        EventManager.Instance.LaunchEventCancelObjectiveCompleted();
    }
}

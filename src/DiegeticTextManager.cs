/*
 * Listens for going to bed and for leaving a room, and drives the text controller named
 * "text_bed". When bed is requested while ObjectiveManager reports objectives still open, it shows
 * a refusal line. When the player leaves the bedroom, it hides that line. Subscriptions are made
 * in Start and removed in OnDestroy.
 */
using UnityEngine;

public class DiegeticTextManager : MonoBehaviour
{
    private static DiegeticTextManager instance;

    [SerializeField]
    private DiegeticTextController[] textControllers;

    public static DiegeticTextManager Instance
    {
        get
        {
            return instance;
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
        EventManager.Instance.OnGoToBed += OnEnterBed;
        EventManager.Instance.OnLeaveRoom += OnLeaveRoom;
    }

    // Do not forget to unsubscribe to delegates
    private void OnDestroy()
    {
        if (EventManager.Instance)
        {
            EventManager.Instance.OnGoToBed -= OnEnterBed;
            EventManager.Instance.OnLeaveRoom -= OnLeaveRoom;
        }
    }

    void OnEnterBed()
    {
        // Takes the first controller with that name; if there is none, the request is ignored.
        DiegeticTextController textController = null;
        for (int i = 0; i < textControllers.Length; i++)
        {
            if (textControllers[i].Name == "text_bed")
            {
                textController = textControllers[i];
                break;
            }
        }

        if (textController == null)
        {
            return;
        }

        // When every objective is completed nothing is shown here; FlowManager handles the bed
        // request on the same event.
        if (!ObjectiveManager.Instance.IsAllObjectiveCompleted)
        {
            textController.SetText("I CAN'T GO TO BED YET...");
            textController.StartDisplay();
        }
    }

    void OnLeaveRoom(string room)
    {
        if (room != "bedroom")
        {
            return;
        }

        DiegeticTextController textController = null;
        for (int i = 0; i < textControllers.Length; i++)
        {
            if (textControllers[i].Name == "text_bed")
            {
                textController = textControllers[i];
                break;
            }
        }

        if (textController == null)
        {
            return;
        }

        // HideText cuts the alpha at once instead of fading it out.
        textController.HideText();
    }
}

/*
 * Singleton that forwards an apparition request to the first controller in its serialized array
 * whose Name matches; if none matches, the request is dropped without notice.
 */
using UnityEngine;

public class ApparitionManager : MonoBehaviour
{
    [SerializeField]
    private ApparitionController[] apparitions;

    private static ApparitionManager instance;

    public static ApparitionManager Instance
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

    /// <summary>
    /// Sprite and duration are passed through unchanged; the matching controller decides when the
    /// fade starts.
    /// </summary>
    public void ActiveApparition(string apparitionName, Sprite sp, float duration)
    {
        foreach (var apparition in apparitions)
        {
            if (apparition.Name == apparitionName)
            {
                apparition.SetRequireActivation(sp, duration);
                return;
            }
        }
    }
}

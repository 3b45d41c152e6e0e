/*
 * Animates two eyelid objects between open and closed world positions, and reports through
 * EventManager when a move finishes. Start places both lids closed. OpenEyes and CloseEyes each
 * start a coroutine that moves both lids toward their targets at eyeMovementSpeed units per
 * second. IsEyeOpen turns false when a close starts and true only when an open finishes.
 * IInteractableObject refuses interaction while it is false.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EyeController : MonoBehaviour
{
    private static EyeController instance;

    [SerializeField]
    private bool isEyeOpen;
    [SerializeField]
    private float eyeMovementSpeed = 1.0f;
    [SerializeField]
    private GameObject upperEye;
    [SerializeField]
    private GameObject lowerEye;
    [SerializeField]
    private Vector3 upperEyeOpenPos;
    [SerializeField]
    private Vector3 upperEyeClosedPos;
    [SerializeField]
    private Vector3 lowerEyeOpenPos;
    [SerializeField]
    private Vector3 lowerEyeClosedPos;

    public static EyeController Instance
    {
        get
        {
            return instance;
        }
    }

    public bool IsEyeOpen
    {
        get
        {
            return isEyeOpen;
        }
    }

    private void Awake()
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
        // Start moves the lids but does not change isEyeOpen, so its serialized starting value
        // stands until the first open or close.
        upperEye.transform.position = upperEyeClosedPos;
        lowerEye.transform.position = lowerEyeClosedPos;
    }

    public void CloseEyes()
    {
        StartCoroutine(CloseEyesCoroutine());
    }

    public void OpenEyes()
    {
        StartCoroutine(OpenEyesCoroutine());
    }

    IEnumerator CloseEyesCoroutine()
    {
        isEyeOpen = false;
        // Vector3.MoveTowards lands exactly on the target, so this inequality test does end. With
        // speed 1 and a lid 2 units away, the close takes about 2 s, and the event fires once both
        // lids have arrived.
        while (upperEye.transform.position != upperEyeClosedPos || lowerEye.transform.position != lowerEyeClosedPos)
        {
            // Update the position over time
            upperEye.transform.position = Vector3.MoveTowards(upperEye.transform.position, upperEyeClosedPos, eyeMovementSpeed * Time.deltaTime);
            lowerEye.transform.position = Vector3.MoveTowards(lowerEye.transform.position, lowerEyeClosedPos, eyeMovementSpeed * Time.deltaTime);
            yield return new WaitForSeconds(0);
        }
        EventManager.Instance.LaunchEventOnEyesClosed();

    }
    IEnumerator OpenEyesCoroutine()
    {
        while (upperEye.transform.position != upperEyeOpenPos || lowerEye.transform.position != lowerEyeOpenPos)
        {
            // Update the position over time
            upperEye.transform.position = Vector3.MoveTowards(upperEye.transform.position, upperEyeOpenPos, eyeMovementSpeed * Time.deltaTime);
            lowerEye.transform.position = Vector3.MoveTowards(lowerEye.transform.position, lowerEyeOpenPos, eyeMovementSpeed * Time.deltaTime);
            yield return new WaitForSeconds(0);
        }
        // This is set only after the lids are fully open, so interaction stays blocked for the
        // whole animation.
        isEyeOpen = true;
        EventManager.Instance.LaunchEventOnEyesOpen();
    }
}

/*
 * Shows a floating TextMeshPro caption that fades in, bobs vertically around its start position,
 * and fades out after displayDuration seconds. Calls can arrive while the object is inactive, and
 * coroutines cannot run then. So SetText keeps the text in textContent for Start, and StartDisplay
 * and StopDisplay leave flags for OnEnable to act on. Every fade goes through ChangeTextAlpha
 * toward targetAlpha.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TMPro;

public class DiegeticTextController : MonoBehaviour
{
    [SerializeField]
    private float displayDuration = 5.0f;
    [SerializeField]
    private float apparitionTime = 1.0f;
    [SerializeField]
    private float movementFrequency = 0.5f;
    [SerializeField]
    private float movementAmplitude = 0.5f;
    [SerializeField]
    private string sName;

    private TextMeshProUGUI textMesh;
    private bool display;
    private float startDisplayTime;
    private Vector3 startPosition;
    private float targetAlpha;
    private bool waitForStartCoroutine;
    private bool waitForHideImmediate;
    private string textContent;

    public string Name
    {
        get
        {
            return sName;
        }
    }

    public string text
    {
        get
        {
            return textMesh.text;
        }
    }

    private void Awake()
    {
        textMesh = GetComponent<TextMeshProUGUI>();
    }

    // Start is called before the first frame update
    void Start()
    {
        startPosition = transform.position;
        textMesh.alpha = 0.0f;
        textMesh.text = textContent;
    }

    /// <summary>
    /// A pending start takes priority; StopDisplay clears that flag, so a later hide request is not
    /// overridden by an earlier start.
    /// </summary>
    private void OnEnable()
    {
        if (waitForStartCoroutine)
        {
            targetAlpha = 1.0f;
            StartCoroutine(ChangeTextAlpha());
            waitForStartCoroutine = false;
        }
        else if (waitForHideImmediate)
        {
            targetAlpha = 0.0f;
            textMesh.alpha = 0.0f;
            waitForHideImmediate = false;
        }
    }

    public void SetText(string text)
    {
        // textMesh stays null until Awake runs, which Unity does only once the object has been
        // active.
        if (textMesh != null)
        {
            textMesh.text = text;
        }
        textContent = text;
    }

    public void StartDisplay()
    {
        display = true;
        startDisplayTime = Time.time;
        targetAlpha = 1.0f;

        if (gameObject.activeInHierarchy)
        {
            StartCoroutine(ChangeTextAlpha());
        }
        else
        {
            waitForStartCoroutine = true;
        }
    }
    public void StopDisplay()
    {
        display = false;
        targetAlpha = 0.0f;

        if (gameObject.activeInHierarchy)
        {
            StartCoroutine(ChangeTextAlpha());
        }
        else
        {
            textMesh.alpha = targetAlpha;
            waitForHideImmediate = true;
            waitForStartCoroutine = false;
        }
    }

    private void Update()
    {
        if (!display)
            return;

        // A displayDuration of zero or less keeps the text up until StopDisplay is called.
        if (displayDuration > 0 && Time.time > startDisplayTime + displayDuration)
        {
            StopDisplay();
        }
        else
        {
            // Mathf.Sin takes radians, so with movementFrequency 0.5 one bob lasts about 12.6 s,
            // and with amplitude 0.5 the text moves up to 0.5 units above and below startPosition.
            transform.position = startPosition + new Vector3(0.0f, movementAmplitude * Mathf.Sin(Time.time * movementFrequency), 0.0f);
        }
    }


    IEnumerator ChangeTextAlpha()
    {
        float startTime = Time.time;
        float startAlpha = textMesh.alpha;

        while (Time.time < startTime + apparitionTime)
        {
            // targetAlpha is read on every step, so a fade still running when the target changes
            // heads toward the new value instead.
            textMesh.alpha = Mathf.Lerp(startAlpha, targetAlpha, (Time.time - startTime) / apparitionTime);
            yield return new WaitForSeconds(0.0f);
        }

        textMesh.alpha = targetAlpha;
    }

    /// <summary>
    /// Alpha drops at once but display is left unchanged, so Update keeps moving the text and may
    /// still call StopDisplay when its time runs out.
    /// </summary>
    public void HideText()
    {
        textMesh.alpha = 0.0f;
        targetAlpha = 0.0f;
    }
}

/*
 * Fades a named sprite from opaque to transparent over a given time and then clears it.
 * SetRequireActivation only stores the sprite, the time and a flag. The fade coroutine starts on
 * the next Update, or in OnEnable if the object was inactive, since Unity cannot start a coroutine
 * on an inactive object.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ApparitionController : MonoBehaviour
{
    [SerializeField]
    private SpriteRenderer spRenderer;

    [SerializeField]
    private string sName;
    private bool requireActivation;

    public string Name
    {
        get
        {
            return sName;
        }
    }

    float apparitionDuration = 2.0f;

    private void OnEnable()
    {
        if (requireActivation)
        {
            StartCoroutine(DoApparition());
            requireActivation = false;
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (requireActivation)
        {
            StartCoroutine(DoApparition());
            requireActivation = false;
        }
    }

    IEnumerator DoApparition()
    {
        float startTime = Time.time;
        while (Time.time < startTime + apparitionDuration)
        {
            // Here t equals elapsed time divided by duration: with duration 2, after 0.5 s t is
            // 0.25 and alpha is 0.75. With a duration of 0 or less the loop is skipped and the
            // sprite is cleared at once.
            float t = 1 - (apparitionDuration - (Time.time - startTime)) / apparitionDuration;
            spRenderer.color = new Color(1.0f, 1.0f, 1.0f, Mathf.Lerp(1.0f, 0.0f, t));
            yield return null;
        }
        spRenderer.sprite = null;
    }

    public void SetRequireActivation(Sprite sp, float duration)
    {
        requireActivation = true;
        this.apparitionDuration = duration;
        this.spRenderer.sprite = sp;
    }
}

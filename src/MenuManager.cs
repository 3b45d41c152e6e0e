/*
 * Runs the menu scene: the screen starts black, fades in over fadeDelay seconds, then waits for
 * any key. That key triggers a fade back to black, and the scene at build index 1 then loads.
 * Escape quits at any time.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

using UnityEngine.SceneManagement;

public class MenuManager : MonoBehaviour
{
    private static MenuManager instance;
    public static MenuManager Instance { get { return instance; } }

    [SerializeField] private SpriteRenderer fadingScreen;
    [SerializeField] private float fadeDelay = 4f;

    private bool waitForKey;

    void Awake()
    {
        if (instance != null) Destroy(this);
        else instance = this;
    }

    void Start()
    {
        // Initialize fading
        fadingScreen.color = new Color(0f, 0f, 0f, 1f);
        StartCoroutine(FadeIn());
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            Application.Quit();
        }

        if (!waitForKey) return;

        if (Input.anyKeyDown)
        {
            // Cleared before starting the fade so later keys cannot launch a second fade-out.
            waitForKey = false;
            StartCoroutine(FadeOut());
        }
    }
    
    private IEnumerator FadeIn()
    {
        float startTime = Time.time;

        while (Time.time < startTime + fadeDelay)
        {
            // This is elapsed/fadeDelay: with the default 4 s, after 1 s it is 0.25 and alpha
            // becomes 0.75.
            var currRatio = 1f - ((fadeDelay - (Time.time - startTime)) / fadeDelay);
            fadingScreen.color = new Color(0f, 0f, 0f, Mathf.Lerp(1f, 0f, currRatio));

            yield return null;
        }

        waitForKey = true;
    }

    private IEnumerator FadeOut()
    {
        float startTime = Time.time;

        while (Time.time < startTime + fadeDelay)
        {
            // Ratio runs from 1 down to 0, so alpha rises: after 1 s of 4, ratio 0.75 gives alpha
            // 0.25.
            var currRatio = (fadeDelay - (Time.time - startTime)) / fadeDelay;
            fadingScreen.color = new Color(0f, 0f, 0f, Mathf.Lerp(1f, 0f, currRatio));

            yield return null;
        }

        SceneManager.LoadScene(1);
    }
}

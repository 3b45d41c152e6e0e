/*
 * Plays named clips on a fixed pool of audio sources. PlaySound looks up the clip by name, takes
 * the first source not currently playing, and can schedule a timed stop. StopSound and
 * SetSourceVolume find sources by the name of the clip they hold. Because a stopped source keeps
 * its clip, these name lookups can still match idle sources.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AudioManager : MonoBehaviour
{
    [SerializeField]
    private AudioSource[] audioSources;
    [SerializeField]
    private AudioClip[] audioClips;

    private static AudioManager instance;

    public static AudioManager Instance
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
    /// Returns false when no clip has that name or every source is busy, and in that case nothing
    /// plays.
    /// </summary>
    public bool PlaySound(string soundName, bool loop, float volume = 1.0f, float duration = -1.0f)
    {
        AudioClip clip = null;
        for (int clipIndex = 0; clipIndex < audioClips.Length; clipIndex++)
        {
            if (audioClips[clipIndex].name == soundName)
            {
                clip = audioClips[clipIndex];
                break;
            }
        }
        if (clip == null)
        {
            return false;
        }
        AudioSource audioSource = FindFreeAudioSource();
        if (audioSource == null)
        {
            return false;
        }
        audioSource.loop = loop;
        audioSource.clip = clip;
        audioSource.volume = volume;
        audioSource.Play();
        // The delayed stop goes through StopSound by name, so it stops every source holding that
        // clip at that moment, including copies started after this one.
        if (duration > 0)
        {
            StartCoroutine(StopSoundWithDelay(clip.name, duration));
        }
        return true;
    }

    public void StopSound(string soundName)
    {
        for (int i = 0; i < audioSources.Length; i++)
        {
            if (audioSources[i].clip != null && audioSources[i].clip.name == soundName)
            {
                audioSources[i].Stop();
            }
        }
    }

    /// <summary>
    /// Unlike StopSound, this changes only the first source holding that clip.
    /// </summary>
    public void SetSourceVolume(string soundName, float volume)
    {
        for (int i = 0; i < audioSources.Length; i++)
        {
            if (audioSources[i].clip != null && audioSources[i].clip.name == soundName)
            {
                audioSources[i].volume = volume;
                return;
            }
        }
    }

    IEnumerator StopSoundWithDelay(string soundName, float delay)
    {
        yield return new WaitForSeconds(delay);
        StopSound(soundName);
    }

    AudioSource FindFreeAudioSource()
    {
        for (int i = 0; i < audioSources.Length; i++)
        {
            // A source that has finished its clip reports not playing, so it is reused without its
            // clip being cleared.
            if (!audioSources[i].isPlaying)
            {
                return audioSources[i];
            }
        }
        return null;
    }
}

/*
 * Plays or stops the scene's audio sources. A name plays every source whose clip has that name,
 * and nothing when none matches.
 */
using UnityEngine;

public class SoundManager : MonoBehaviour
{
    public static SoundManager Instance;

    public AudioSource[] audioSources;

    void Awake()
    {
        Instance = this;
    }

    public void StopAllAudioSource()
    {
        foreach (AudioSource source in audioSources)
            source.Stop();
    }

    public void PlayAudioSourceWithName(string clipName)
    {
        foreach (AudioSource source in audioSources)
            if (source.clip.name == clipName)
                source.Play();
    }
}

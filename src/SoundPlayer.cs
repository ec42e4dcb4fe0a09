using UnityEngine;

/// <summary>
/// Plays every script's sounds through one audio source, by clip or by the name of one of its clips.
/// </summary>
[RequireComponent(typeof(AudioSource))]
public class SoundPlayer : MonoBehaviour
{
    public static SoundPlayer Instance;
    public AudioClip[] clips;

    void Awake()
    {
        Instance = this;
    }

    public static void PlaySound(string name)
    {
        Instance.Play(name);
    }

    public void Play(AudioClip clip)
    {
        audio.PlayOneShot(clip);
    }

    /// <summary>
    /// A name that none of the clips has plays nothing.
    /// </summary>
    public void Play(string name)
    {
        foreach (AudioClip clip in clips)
        {
            if (clip && clip.name == name)
            {
                Play(clip);
                return;
            }
        }
    }
}

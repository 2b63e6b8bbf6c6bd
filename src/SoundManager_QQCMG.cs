using UnityEngine;

/// <summary>
/// Plays the game's sounds by clip name through its AudioSource.
/// </summary>
public class SoundManager_QQCMG : MonoBehaviour
{
    public static SoundManager_QQCMG _soundManager;
    public AudioClip[] clips;
    AudioSource audioSource;

    void Awake()
    {
        _soundManager = this;
        audioSource = GetComponent<AudioSource>();
    }

    public void play(string name)
    {
        foreach (AudioClip clip in clips)
        {
            if (clip.name == name)
            {
                audioSource.clip = clip;
                audioSource.Play();
            }
        }
    }
}

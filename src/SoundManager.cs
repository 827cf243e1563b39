using UnityEngine;

public class SoundManager : Utilities.Singleton<SoundManager>
{
    [SerializeField] AudioSource _audioSource;
    [SerializeField] AudioClip[] _clips;

    /// <summary>
    /// Plays the clip of that name once.
    /// </summary>
    public static void PlaySound(string name)
    {
        foreach (AudioClip clip in s_Instance._clips)
        {
            if (clip.name == name)
                s_Instance._audioSource.PlayOneShot(clip);
        }
    }
}

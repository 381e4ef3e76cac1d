/*
 * Plays a clip once through an AudioSource that Awake adds to this object, and plays nothing while
 * GlobalManager reports mute.
 */
using UnityEngine;

public class AudioManager : MonoSingleton<AudioManager>
{
    public AudioClip clickClip;
    AudioSource audioSource;

    protected override void Awake()
    {
        base.Awake();
        audioSource = gameObject.AddComponent<AudioSource>();
    }

    public void PlaySound(AudioClip _clip)
    {
        if (GlobalManager.Instance.isMute)
        {
            return;
        }
        audioSource.PlayOneShot(_clip);
    }
}

/*
 * Plays the SoundClick clip once through the object's AudioSource on each call.
 */
using UnityEngine;

[RequireComponent (typeof(AudioSource))]

public class MySoundManager : MonoBehaviour
{
    public AudioClip SoundClick;

    public void PlaySoundClick ()
    {
        GetComponent<AudioSource> ().PlayOneShot (SoundClick);
    }
}

/*
 * Plays sound effects by name. Awake keeps the first instance as the shared one and destroys any
 * later object, and Play finds the clip by name and plays it once at the given pitch.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class Sound
{
    public string name;
    public AudioClip clip;
}

/// <summary>
/// Singleton that plays the named sounds once through this object's AudioSource.
/// </summary>
public class SoundMananger : MonoBehaviour
{
    public List<Sound> sounds;
    public static SoundMananger instance;
    private AudioSource audioSource;

    void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
        else
        {
            Destroy(gameObject);
            return;
        }
        audioSource = GetComponent<AudioSource>();
    }

    public void Play(string name)
    {
        Play(name, 1.0f);
    }

    public void Play(string name, float pitch)
    {
        audioSource.pitch = pitch;
        // The pitch stays set on the source after this call. A name not in the list makes Find
        // return null, and reading clip then throws.
        audioSource.PlayOneShot(sounds.Find(s => s.name == name).clip);
    }
}

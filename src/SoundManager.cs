/*
 * Awake adds two AudioSources so that effects and music are kept apart and an effect never
 * interrupts the music. PlayClip reuses the single effects source, so a new effect cuts off any
 * effect still playing. Both play paths do nothing while Global.sounds is false.
 */
using UnityEngine;

/// <summary>
/// Plays effects on one AudioSource and looping music on another; silent while Global.sounds is off.
/// </summary>
public class SoundManager : MonoBehaviour
{
    public static SoundManager instance;

    public AudioClip buttonClip;
    public AudioClip menuMusicClip;
    public AudioClip gameMusicClip;
    public AudioClip popupClip;
    public AudioClip coinRewardClip;
    public AudioClip transactionCompleteClip;
    public AudioClip transactionFailClip;
    public AudioClip stageUnlockedClip;

    [HideInInspector]
    public AudioSource effectsSource, musicSource;

    void Awake()
    {
        instance = this;
        effectsSource = gameObject.AddComponent<AudioSource>();
        musicSource = gameObject.AddComponent<AudioSource>();
        // Looping is set only once, here, and PlayMusic only swaps the clip, so every music track
        // loops.
        musicSource.loop = true;
    }

    public void PlayClip(AudioClip clip, bool loop = false)
    {
        if (!Global.sounds)
            return;
        effectsSource.loop = loop;
        effectsSource.clip = clip;
        effectsSource.Play();
    }

    public void PlayButtonSound()
    {
        PlayClip(buttonClip);
    }

    public void PlayMenuMusic()
    {
        PlayMusic(menuMusicClip);
    }

    public void PlayGameMusic()
    {
        PlayMusic(gameMusicClip);
    }

    void PlayMusic(AudioClip clip)
    {
        // Turning sounds off does not silence music that is already playing; only StopMusic stops
        // it.
        if (!Global.sounds)
            return;
        musicSource.clip = clip;
        musicSource.Play();
    }

    public void StopMusic()
    {
        musicSource.Stop();
    }
}

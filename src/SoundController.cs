/*
 * Plays UI and game sound clips through one shared AudioSource. Other scripts reach it through the
 * static Static reference, which is set in Start.
 */
using UnityEngine;

public class SoundController : MonoBehaviour
{


    //UI Audio
    public AudioClip BtnSound, BackSound;

    public AudioClip EngineSound, LevComptSound;
    public AudioClip HornSound;
    public AudioClip CheckPointSound;

    public static SoundController Static;
    public AudioSource[] audioSources;


    void Start()
    {
        Static = this;

    }
    void Update()
    {

    }
    public void PlayButtonClickSound()
    {
        // The source is stopped here even when sound is muted or the listener is paused, unlike in
        // the other play methods.
        audioSources[0].Stop();
        swithAudioSources(BtnSound);
    }
    public void playBackSound()
    {
        audioSources[0].Stop();
        swithAudioSources(BackSound);
    }
   
    public void playOnCheckPointSound()
    {
        swithAudioSources(CheckPointSound);
    }
    public void PlayStartEngineSound()
    {
        swithAudioSources(EngineSound);

    }
    public void PlayLevlComptSound()
    {
        swithAudioSources(LevComptSound);
    }
    public void PlayHornSound()
    {
        swithAudioSources(HornSound);
    }

    public void PlayStarsSound()
    {
        swithAudioSources(BtnSound);
    }

    void swithAudioSources(AudioClip clip)
    {

        if (!AudioListener.pause)
        {
            // GetInt returns 0 for a missing key, so sound stays on until "VSound" is stored as a
            // non-zero value.
            if ( PlayerPrefs.GetInt("VSound") == 0)
            {
                // Only audioSources[0] is used. Any clip still playing is cut off before the new
                // one starts, so clips never overlap.
                if (audioSources[0].isPlaying)
                {
                    audioSources[0].Stop();
                    audioSources[0].PlayOneShot(clip);
                }
                else
                {
                    audioSources[0].PlayOneShot(clip);
                }
            }
        }

    }
}

using System.Collections;
using UnityEngine;

/// <summary>
/// Plays the level's sound effects on its AudioSource while sound is on (an unset key means on).
/// </summary>
public class AudioManager : MonoBehaviour
{
    public AudioSource _audioSource;

    void Awake()
    {
        if (_audioSource == null)
        {
            _audioSource = GetComponent<AudioSource>();
        }
    }

    public void playAudioOneShot(AudioClip clip)
    {
        if (PlayerPrefs.GetInt(PlayerPrefHelper.IS_SOUND_ON, 1) == 1)
        {
            _audioSource.PlayOneShot(clip);
        }
    }

    public void playAudioOneShotwithTIme(AudioClip clip, float time)
    {
        StartCoroutine(playAfterTime(clip, time));
    }

    IEnumerator playAfterTime(AudioClip clip, float time)
    {
        yield return new WaitForSeconds(time);
        playAudioOneShot(clip);
    }
}

/*
 * Plays three sound effects loaded from Resources through one shared AudioSource, and keeps a mute
 * toggle saved in PlayerPrefs. Start fills the static fields that PlaySound reads, so PlaySound
 * works only after this component's Start has run.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class AudioManager : MonoBehaviour {

    public List<Sprite> soundImages;

    public Image soundImage;
    
    private static AudioClip _bounce, _dodge, _hit;
    private static AudioSource _audioSource;

    void Start () {
        _audioSource = GetComponent<AudioSource>();
        _bounce = Resources.Load<AudioClip>("_Audio/bounce");
        _dodge = Resources.Load<AudioClip>("_Audio/dodge");
        _hit = Resources.Load<AudioClip>("_Audio/hit");

        // When no value has been saved, volume and icon keep their defaults. A saved 0 or 1
        // restores mute and also picks the icon at that index.
        if (PlayerPrefs.HasKey("Sound"))
        {
            AudioListener.volume = PlayerPrefs.GetInt("Sound");
            soundImage.sprite = soundImages[Mathf.RoundToInt(AudioListener.volume)];
        }
       
    }

    public static void PlaySound(String soundName)
    {
        switch (soundName)
        {
            case ("bounce") :
                // The random volume scale between 0.8 and 1 varies each repeat slightly.
                _audioSource.PlayOneShot(_bounce,UnityEngine.Random.Range(0.8f,1f));
                break;
            case ("dodge") :
                _audioSource.PlayOneShot(_dodge,UnityEngine.Random.Range(0.8f,1f));
                break;
            case ("hit") :
                _audioSource.PlayOneShot(_hit,UnityEngine.Random.Range(0.8f,1f));
                break;
            default :
                Debug.Log("No sound named as " + soundName + " was found.");
                break;
        }
    }

    /// <summary>
    /// Flips the volume between 0 and 1. For example, 1 becomes 0, which shows icon 0 and saves 0.
    /// </summary>
    public void ToggleVolume()
    {
        AudioListener.volume = (1 - AudioListener.volume) ;
        soundImage.sprite = soundImages[Mathf.RoundToInt(AudioListener.volume)];
        PlayerPrefs.SetInt("Sound", Mathf.RoundToInt(AudioListener.volume));
    }
}

/*
 * Keeps the sound, music and vibrate settings in PlayerPrefs, where 1 or a missing key means on.
 * The click handlers flip a setting and show spriteOn or spriteOff on the given icon. Instance is
 * the last object that ran Awake, so it is null until one has.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class SoundManager : MonoBehaviour
{
    public List<SoundModel> sounds;
    public AudioSource soundSource;
    public AudioSource musicSource;
    public Sprite spriteOn;
    public Sprite spriteOff;

    private static SoundManager m_Instance;
    public static SoundManager Instance
    {
        get
        {
            return m_Instance;
        }
    }

    void Awake()
    {
        m_Instance = this;
    }

    void Start()
    {
        musicSource.mute = PlayerPrefs.GetInt(KeyString.KEY_SETTING_MUSIC, 1) != 1;
    }

    public void PlaySoundFx(SoundName soundName, float volume = 1)
    {
        if (PlayerPrefs.GetInt(KeyString.KEY_SETTING_SOUND, 1) != 1)
        {
            return;
        }
        // Only the first entry with this name plays, at its own volume times the argument, and a
        // name with no entry plays nothing.
        for (int i = 0; i < sounds.Count; i++)
        {
            if (sounds[i].soundName == soundName)
            {
                soundSource.PlayOneShot(sounds[i].clip, sounds[i].volume * volume);
                return;
            }
        }
    }

    public void SoundClick(Image icon)
    {
        SetSprite(Toggle(KeyString.KEY_SETTING_SOUND) ? 1 : 2, icon);
    }

    public void MusicClick(Image icon)
    {
        bool on = Toggle(KeyString.KEY_SETTING_MUSIC);
        musicSource.mute = !on;
        SetSprite(on ? 1 : 2, icon);
    }

    public void VibrateClick(Image icon)
    {
        SetSprite(Toggle(KeyString.KEY_SETTING_VIBRATE) ? 1 : 2, icon);
    }

    public void SetSprite(int index, Image icon)
    {
        icon.sprite = index == 1 ? spriteOn : spriteOff;
    }

    bool Toggle(string key)
    {
        // Inverts the setting: a stored 1 or a missing key gives false and saves 0, and any other
        // value gives true and saves 1.
        bool on = PlayerPrefs.GetInt(key, 1) != 1;
        PlayerPrefs.SetInt(key, on ? 1 : 0);
        return on;
    }
}

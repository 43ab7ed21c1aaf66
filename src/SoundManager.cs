/*
 * Plays the background music and sound effects. There is no audio device: it keeps the current
 * BGM and its volume, the last sound effect, and the BGM and SE volume levels (0-3, as the
 * settings window offers them; 0 is silent).
 */
using UnityEngine;

public class SoundManager : SingletonMonoBehaviour<SoundManager>
{
    public AudioClip currentBGM;
    public AudioClip lastSE;
    public int volumeLevel_BGM = 2;
    public int volumeLevel_SE = 2;
    float bgmVolume = 1f;

    public void PlaySE(AudioClip clip, float volume = 1f)
    {
        if (volumeLevel_SE > 0)
        {
            lastSE = clip;
        }
    }

    public void PlayBGM_Clip(AudioClip clip)
    {
        currentBGM = clip;
        bgmVolume = 1f;
    }

    public void ChangeBGMWithClip(AudioClip clip, float fadeDuration, float volume)
    {
        currentBGM = clip;
        bgmVolume = volume;
    }

    public float CurrentBgmVolume()
    {
        return bgmVolume;
    }

    public void SetVolume_BGM(int level)
    {
        volumeLevel_BGM = level;
    }

    public void SetVolume_SE(int level)
    {
        volumeLevel_SE = level;
    }
}

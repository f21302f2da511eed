using System.Collections;
using UnityEngine;

/// <summary>
/// Plays sounds loaded from Resources and keeps the music and sound switches, which the settings
/// panels read and write under the same keys.
/// </summary>
public class SoundManager : Singleton<SoundManager>
{
    public static SoundManager instance
    {
        get { return GetInstance; }
    }

    public AudioSource musicSource;
    public AudioSource effectsSource;

    void Awake()
    {
        SingletonFailure();
    }

    public bool SoundEnabled()
    {
        return KeychainPrefs.GetInt(LevelSelSettingPanel.soundParam, 1) == 1;
    }

    public bool MusicEnabled()
    {
        return KeychainPrefs.GetInt(LevelSelSettingPanel.musicParam, 1) == 1;
    }

    public void SetSoundEnabled(bool enable)
    {
        KeychainPrefs.SetInt(LevelSelSettingPanel.soundParam, enable ? 1 : 0);
        effectsSource.mute = !enable;
    }

    public void SetMusicEnabled(bool enable)
    {
        KeychainPrefs.SetInt(LevelSelSettingPanel.musicParam, enable ? 1 : 0);
        if (enable)
        {
            musicSource.Play();
        }
        else
        {
            musicSource.Stop();
        }
    }

    /// <summary>
    /// Plays the clip at path on the source (the effects source when none is given), as a one-shot
    /// or as the source's clip. Nothing plays while sound is off; ignoreIfPlaying skips a source
    /// that is busy.
    /// </summary>
    public void PlaySoundFromResources(string path, AudioSource source, bool oneShot = false, float volume = 1f, bool randomPitch = false, bool ignoreIfPlaying = false, float pitch = 1f)
    {
        if (!SoundEnabled())
        {
            return;
        }
        if (source == null)
        {
            source = effectsSource;
        }
        if (ignoreIfPlaying && source.isPlaying)
        {
            return;
        }
        AudioClip clip = Resources.Load(path, typeof(AudioClip)) as AudioClip;
        if (clip == null)
        {
            UtilScript.LogWarning("Sound not found: " + path);
            return;
        }
        source.pitch = randomPitch ? pitch * Random.Range(0.9f, 1.1f) : pitch;
        if (oneShot)
        {
            source.PlayOneShot(clip, volume);
        }
        else
        {
            source.clip = clip;
            source.volume = volume;
            source.Play();
        }
    }

    public void PlaySoundFromResources(string[] paths, AudioSource source, bool oneShot = false, float volume = 1f, bool randomPitch = false, bool ignoreIfPlaying = false, float pitch = 1f)
    {
        PlaySoundFromResources(RandomUtil.Rnd(paths), source, oneShot, volume, randomPitch, ignoreIfPlaying, pitch);
    }

    public void PlaySoundFromResources(string path, bool oneShot, float volume, bool randomPitch)
    {
        PlaySoundFromResources(path, null, oneShot, volume, randomPitch);
    }

    public void PlaySoundFromResourcesDelayed(string path, AudioSource source, float delay, bool oneShot, float volume, bool randomPitch)
    {
        StartCoroutine(PlayDelayed(path, source, delay, oneShot, volume, randomPitch));
    }

    IEnumerator PlayDelayed(string path, AudioSource source, float delay, bool oneShot, float volume, bool randomPitch)
    {
        yield return new WaitForSeconds(delay);
        PlaySoundFromResources(path, source, oneShot, volume, randomPitch);
    }
}

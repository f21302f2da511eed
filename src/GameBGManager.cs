using UnityEngine;

/// <summary>
/// Background music, played from the start while music is switched on.
/// </summary>
public class GameBGManager : MonoBehaviour
{
    public static GameBGManager Instance;

    public AudioSource bgSource;

    void Awake()
    {
        Instance = this;
    }

    void Start()
    {
        if (SoundManager.instance.MusicEnabled())
        {
            PlaySound();
        }
    }

    public bool IsPlaying
    {
        get { return bgSource.isPlaying; }
    }

    public void PlaySound()
    {
        bgSource.Play();
    }

    public void PauseSound()
    {
        bgSource.Pause();
    }

    public void StopSound()
    {
        bgSource.Stop();
    }
}

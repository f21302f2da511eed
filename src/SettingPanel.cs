/*
 * Settings popup that turns music and sound effects on and off in SoundManager and shows each
 * state as an on/off label and sprite. Awake wires the three buttons, stores the static instance
 * and hides the panel, so GetInstance works once Awake has run, even while the panel is hidden.
 * Show reactivates the panel and refreshes both displays. The sound toggle also passes its new
 * flag to four other managers.
 */
using UnityEngine;

public class SettingPanel : MonoBehaviour
{
    public GameObject btnClose;
    public GameObject btnMusic;
    public GameObject btnSoundEffect;

    public UISprite spriteMusic;
    public UISprite spriteSoundEffect;

    public UILabel lblMusic;
    public UILabel lblSoundEffect;

    private bool m_beMusicOpen = false;
    private bool m_beSoundEffectOpen = false;

    private static SettingPanel m_instance;
    public static SettingPanel GetInstance()
    {
        return m_instance;
    }

    void Awake()
    {
        UIEventListener.Get(btnClose).onClick = OnClickClose;
        UIEventListener.Get(btnMusic).onClick = OnClickMusic;
        UIEventListener.Get(btnSoundEffect).onClick = OnClickSoundEffect;
        m_instance = this;

        NGUITools.SetActive(this.gameObject, false);
    }

    public void Show()
    {
        NGUITools.SetActive(this.gameObject, true);
        // Refreshing after activation makes both displays match any SoundManager change made while
        // the panel was hidden.
        InitButton();
    }

    void InitButton()
    {
        setMusicState();
        setSoundEffectState();
    }

    void OnClickSoundEffect(GameObject go)
    {
        // EnemyManager, Truck, GrenadeManager and ElectricFence get the same flag as SoundManager.
        // Each is reached through its static instance, so all of them must exist when this runs.
        if (SoundManager.instance.SoundEnabled())
        {
            SoundManager.instance.SetSoundEnabled(false);
            EnemyManager.instance.EnableSounds(false);
            Truck.instance.EnableSounds(false);
            GrenadeManager.instance.EnableSounds(false);
            ElectricFence.instance.EnableSounds(false);
        }
        else
        {
            SoundManager.instance.SetSoundEnabled(true);
            EnemyManager.instance.EnableSounds(true);
            Truck.instance.EnableSounds(true);
            GrenadeManager.instance.EnableSounds(true);
            ElectricFence.instance.EnableSounds(true);
        }
        setSoundEffectState();
    }

    void OnClickMusic(GameObject go)
    {
        // The toggle follows MusicEnabled, as the label does.
        if (SoundManager.instance.MusicEnabled())
        {
            SoundManager.instance.SetMusicEnabled(false);
			Debug.LogError("Turn music off!");
        }
        else
        {
            SoundManager.instance.SetMusicEnabled(true);
			Debug.LogError("Turn music back on!");
        }
        setMusicState();
    }

    void OnClickClose(GameObject go)
    {
        NGUITools.SetActive(this.gameObject, false);
    }

    void setMusicState()
    {
        // The label and sprite come from MusicEnabled at call time, so they follow SoundManager
        // even when it was changed elsewhere.
        if (SoundManager.instance.MusicEnabled())
        {
            lblMusic.text = "开";
            spriteMusic.spriteName = "music";
        }
        else
        {
            lblMusic.text = "关";
            spriteMusic.spriteName = "musicClose";
        }
    }

    void setSoundEffectState()
    {
        if (SoundManager.instance.SoundEnabled())
        {
            lblSoundEffect.text = "开";
            spriteSoundEffect.spriteName = "shengyin";
        }
        else
        {
            lblSoundEffect.text = "关";
            spriteSoundEffect.spriteName = "jingyin";
        }
    }
}

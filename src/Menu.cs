using System;
using UnityEngine;

/// <summary>
/// The round's pause menu. Listeners hear when the game pauses and resumes.
/// </summary>
public class Menu : MonoBehaviour
{
    public static event Action OnPauseListener;
    public static event Action OnUnPauseListener;

    public static Menu instance;

    public GameObject pausePanel;
    public UIGamePause_BossPanel bossPausePanel;

    [HideInInspector]
    public bool beStarted;

    void Awake()
    {
        instance = this;
    }

    /// <summary>
    /// Pauses the round; a boss round shows the boss's panel.
    /// </summary>
    public void Pause()
    {
        GameController.PauseTimeScale();
        pausePanel.SetActive(true);
        if (Singleton<SceneManager>.GetInstance.CurrentBattleInfo.type == LevelSceneType.LevelScene_Boss)
        {
            bossPausePanel.ShowThisPanel();
        }
        if (OnPauseListener != null)
        {
            OnPauseListener();
        }
    }

    public void UnPause()
    {
        pausePanel.SetActive(false);
        bossPausePanel.gameObject.SetActive(false);
        GameController.ResetTimeScale();
        if (OnUnPauseListener != null)
        {
            OnUnPauseListener();
        }
    }
}

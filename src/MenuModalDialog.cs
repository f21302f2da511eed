using UnityEngine;

/// <summary>
/// A dialog over the game: shown by activating its object, optionally pausing the game until it
/// is dismissed.
/// </summary>
public class MenuModalDialog : MonoBehaviour
{
    protected GameObject focusHistory;

    private bool showing;
    private bool pausedGame;

    /// <summary>
    /// Dialogs start hidden.
    /// </summary>
    protected virtual void Awake()
    {
        gameObject.SetActive(false);
    }

    public void Show(bool pause)
    {
        showing = true;
        gameObject.SetActive(true);
        if (pause)
        {
            pausedGame = true;
            GameController.PauseTimeScale();
        }
    }

    public bool IsShowing()
    {
        return showing;
    }

    public void Dismiss()
    {
        showing = false;
        gameObject.SetActive(false);
        if (pausedGame)
        {
            pausedGame = false;
            GameController.ResetTimeScale();
        }
    }
}

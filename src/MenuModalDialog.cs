using UnityEngine;

/// <summary>
/// A dialog over the game: shown by activating its parts, optionally pausing the game until it is
/// dismissed. Its own object stays active, so a request queued on it keeps running.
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
        NGUITools.SetActiveChildren(gameObject, false);
    }

    public void Show(bool pause)
    {
        showing = true;
        NGUITools.SetActiveChildren(gameObject, true);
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
        NGUITools.SetActiveChildren(gameObject, false);
        if (pausedGame)
        {
            pausedGame = false;
            GameController.ResetTimeScale();
        }
    }
}

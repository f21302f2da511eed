/*
 * Shows a combo or bullseye texture loaded from Resources and hides it SHOW_SECONDS later. Each
 * new show restarts the hide timer, so the newest image gets the full second.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// Shows the combo and bullseye images over the round for a moment.
/// </summary>
public class MYComboShowManager : MonoBehaviour
{
    private const float SHOW_SECONDS = 1f;
    private static MYComboShowManager instance;

    public UITexture comboTexture;

    public static MYComboShowManager GetInstance()
    {
        return instance;
    }

    void Awake()
    {
        instance = this;
    }

    public void ShowCombo(int level)
    {
        // Level 3 loads "Combos/Combo3"; if no texture is found, mainTexture becomes null.
        Show("Combos/Combo" + level);
    }

    public void ShowBullseye()
    {
        Show("Combos/Bullseye");
    }

    private void Show(string path)
    {
        comboTexture.mainTexture = Resources.Load(path, typeof(Texture2D)) as Texture2D;
        comboTexture.enabled = true;
        // Stopping by name cancels a hide still pending from an earlier show before the new one
        // starts.
        StopCoroutine("HideLater");
        StartCoroutine("HideLater");
    }

    IEnumerator HideLater()
    {
        yield return new WaitForSeconds(SHOW_SECONDS);
        comboTexture.enabled = false;
    }
}

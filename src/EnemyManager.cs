using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The round's enemies: pausing them, their sounds, and the unlock dialogs queued during a round.
/// </summary>
public class EnemyManager : MonoBehaviour
{
    public static EnemyManager instance;

    [HideInInspector]
    public bool errorDetected;
    [HideInInspector]
    public bool pauseBearMovement;
    [HideInInspector]
    public bool pauseBearSpawning;

    private List<GrenadeManager.GrenadeType> pendingUnlocks = new List<GrenadeManager.GrenadeType>();

    void Awake()
    {
        instance = this;
    }

    public void AddPendingUnlock(GrenadeManager.GrenadeType type)
    {
        if (!pendingUnlocks.Contains(type))
        {
            pendingUnlocks.Add(type);
        }
    }

    /// <summary>
    /// Shows WeaponLevelDialog for each pending unlock in turn, waiting while each is open.
    /// </summary>
    public IEnumerator PlayUnlockLevelDialogs()
    {
        while (pendingUnlocks.Count > 0)
        {
            GrenadeManager.GrenadeType type = pendingUnlocks[0];
            pendingUnlocks.RemoveAt(0);
            if (WeaponLevelDialog.instance.ShowWeaponDialog(type, false, false))
            {
                while (WeaponLevelDialog.instance.isActive)
                {
                    yield return null;
                }
            }
        }
    }

    public void EnableSounds(bool enable)
    {
        foreach (EnemyCharacter enemy in GetComponentsInChildren<EnemyCharacter>(true))
        {
            if (enemy.audio != null)
            {
                enemy.audio.mute = !enable;
            }
        }
    }
}

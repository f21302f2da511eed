/*
 * Tracks the player's selected skin through a lazily created singleton. The choice is stored under
 * KeychainPrefs "Player_SkinNumbers", with 401 as the default when nothing is stored.
 * SetPlayerSelectSkin checks how many pieces of a skin the player owns against the number
 * required, then saves the choice and raises the static change event. Piece counts are read and
 * added through InventoryManager.
 */
using UnityEngine;



public class SkinDataManager
{

    private static SkinDataManager instance;
    /// <summary>
    /// save the player select skin,default is 401
    /// </summary>
    private int currSelectSkin;


    #region chanage SelectItem

    public delegate void OnChangeDataItem();

    /// <summary>
    /// A static event raised after the stored skin has changed, and only when a selection succeeds.
    /// </summary>
    public static event OnChangeDataItem OnChangeSelectItemEvent;

    #endregion


    public static SkinDataManager Instance
    {

        get
        {

            if (instance == null)
            {
                instance = new SkinDataManager();
                instance.Init();
            }

            return instance;
        }

    }

    private void Init()
    {

        // This GetInt overload takes no default, and any result of 0 or less is treated as no
        // saved skin.
        currSelectSkin = KeychainPrefs.GetInt("Player_SkinNumbers");

        if (currSelectSkin <= 0)
        {
            // Goes through the property, so the default 401 is written back to KeychainPrefs as
            // well.
            CurrSelectSkin = 401;
        }

    }

    public int CurrSelectSkin
    {
        get { return currSelectSkin; }
        set { currSelectSkin = value; KeychainPrefs.SetInt("Player_SkinNumbers", currSelectSkin); }
    }

    /// <summary>
    /// Set the player Skin,if it is the default skin or (curr Count>= maxcount and not already selected) return true otherwise false.
    /// </summary>
    /// <param name="type"></param>
    /// <param name="thisSkinMaxNums"></param>
    /// <returns></returns>
    public bool SetPlayerSelectSkin(GrenadeManager.GrenadeType type, int thisSkinMaxNums)
    {

        // Skin_1 can always be selected, even when it is already current. Another skin needs at
        // least thisSkinMaxNums pieces and must not be current. For example, 5 pieces with a
        // maximum of 10 returns false.
        if (type == GrenadeManager.GrenadeType.Skin_1 || (GetSkinData(type) >= thisSkinMaxNums && (int)type != CurrSelectSkin))
        {
            CurrSelectSkin = (int)type;

            if (OnChangeSelectItemEvent != null)
            {
                OnChangeSelectItemEvent();
            }
            return true;
        }

        return false;
    }

    public int GetSkinData(GrenadeManager.GrenadeType type)
    {
        return InventoryManager.GetConsumableCount(type);
    }

    public void AddSkinData(GrenadeManager.GrenadeType type, int count)
    {
        InventoryManager.instance.AddItemCount(type, count, InventoryManager.TransactionType.Skins);
    }






}

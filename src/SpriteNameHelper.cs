public class SpriteNameHelper
{
    /// <summary>
    /// input itemid and return spritename.if 101 return gold_1
    /// </summary>
    /// <param name="itemId"></param>
    /// <returns></returns>
    public static string GetSpriteName(int itemId)
    {

        // 101, 102 and 103 have fixed names. 401–407 map to skin pieces, and any other id maps to
        // WeaponSlot_ plus the id.
        if (itemId == 101)
        {
            return "gold_1";
        }
        else if (itemId == 102)
        {
            return "diamond1";
        }
        else if (itemId == 103)
        {
            return "tili1";
        }
        else if (itemId >= 401 && itemId <= 407)
        {
            // 403 - 400 = 3, so 403 gives "skin_piece_3".
            return "skin_piece_" + (itemId - 400);
        }

        return "WeaponSlot_" + itemId;
    }
}

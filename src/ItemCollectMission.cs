/// <summary>
/// Carries a grenade type and the amount collected; MissionManager sums only Amount.
/// </summary>
public class ItemCollectMission
{
    public struct ItemCollect
    {
        public GrenadeManager.GrenadeType Type;
        public int Amount;
    }
}

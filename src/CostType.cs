/// <summary>
/// What a shop item is paid with: diamonds, or real money through PaymentHelper.
/// </summary>
public enum CostType
{
    CostType_ZuanShi,
    CostType_RMB
}

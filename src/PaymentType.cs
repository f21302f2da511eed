/// <summary>
/// Names the payment channels; it has one member.
/// </summary>
public enum PaymentType
{
    cmgame
}

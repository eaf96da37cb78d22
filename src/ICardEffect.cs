/// <summary>
/// Applies one effect, given whether the player owns it.
/// </summary>
public interface ICardEffect
{
    void ApplyEffect(bool isOwnedByPlayer);
}

using UnityEngine;

public class ReloadEffect : ICardEffect
{
    private static CardManager cm;

    public ReloadEffect()
    {
        cm = CardManager.instance;
    }

    /**
     * Executes the draw card method of the CardManager, sends whoever is playing and if it's a shoot card
     */
    public void ApplyEffect(bool isOwnedByPlayer)
    {
        // Passing shoot = true makes the draw spawn a fresh Shoot card from the prefab instead of
        // taking one from the loot deck.
        cm.DrawCard(isOwnedByPlayer, true);
        AudioManager.Instance.PlaySoundEffect("reloadCardSound");
    }
}

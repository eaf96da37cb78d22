using UnityEngine;

public class LootEffect : ICardEffect
{

    private static CardManager cm;

    public LootEffect()
    {
        cm = CardManager.instance;
    }

    /**
     * LETS PLAYER DRAW 2 CARDS (1 is executed by the default way the card is played, and the other one by this effect)
     */
    public void ApplyEffect(bool ownedByPlayer)
    {
        // Both draws are non-shoot. Either one can trigger the discards-to-loot reshuffle when the
        // loot deck is empty.
        cm.DrawCard(ownedByPlayer, false);
        cm.DrawCard(ownedByPlayer, false);

        AudioManager.Instance.PlaySoundEffect("lootCardSound");
    }

}

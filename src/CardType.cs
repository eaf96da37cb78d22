using UnityEngine;

public class CardType : ScriptableObject
{
    // "Reload", "Shield", "Heal", "DoubleDamage", "Loot" or "Shoot"
    public string cardType;
}

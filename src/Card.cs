using UnityEngine;

public class Card : MonoBehaviour
{
    public CardType cardType;
    [System.NonSerialized] public ICardEffect cardEffect;
    private CardManager cm;
    public bool ownedByPlayer;
    public int indexInArea; 

    void Awake()
    {
        // Needs a root object named exactly "GameManager" carrying a CardManager when the card
        // wakes.
        cm = GameObject.Find("/GameManager").GetComponent<CardManager>();
    }

    void OnMouseDown()
    {
        // Note on Unity's OnMouseButton 0 and the collider can detect more than one clicks, if you click over a card on top of another.
        // I call this "click noising", I don't know if there is some way to further sanitize the inputs, but there is yet to be some other fix then creating
        // my own click detection code.
        if (!ownedByPlayer || cm.showingResult) return;
        cm.HandTableSwitch(this, true);
    }

    private void initializeCardEffect()
    {
        // Matching is by exact string on the card type's name.
        switch (cardType.cardType)
        {
            case "Reload":
                cardEffect = new ReloadEffect();
                break;

            case "Shield":
                cardEffect = new ShieldEffect();
                break;
            
            case "Heal":
                cardEffect = new HealEffect();
                break;
            
            case "DoubleDamage":
                cardEffect = new DoubleDamageEffect();
                break;
            
            case "Loot":
                cardEffect = new LootEffect();
                break;
            
            case "Shoot":
                cardEffect = new ShootEffect();
                break;
        
            default:
                Debug.Log("That card type is not implemented");
                break;
        }
    }

    public void PlayCard()
    {
        Debug.Log("AAA");
        // The effect is rebuilt on every play. cardEffect is NonSerialized, so it is not carried
        // over to cloned card instances.
        initializeCardEffect();
        cardEffect.ApplyEffect(ownedByPlayer);
    }
}

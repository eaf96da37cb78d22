/*
 * Sets shieldActive for the card's owner. The opponent's next shot then deals 0, or 1 if that shot
 * is doubled, and ShootEffect clears the shield afterwards.
 */
using UnityEngine;

public class ShieldEffect : ICardEffect
{

    private static EnemyManager em;
    private static PlayerManager pm;
    [SerializeField] private CardManager cm;

    /// <summary>
    /// References are refreshed from the singletons on every construction.
    /// </summary>
    public ShieldEffect()
    {
        em = EnemyManager.instance;
        pm = PlayerManager.instance;
    }

    /**
     * Activates the Shield function of the player or IA
     */
    public void ApplyEffect(bool isOwnedByPlayer)
    {
        if (isOwnedByPlayer)
        {
            pm.shieldActive = true;
        }
        else
        {
            em.shieldActive = true;
        }
        
        AudioManager.Instance.PlaySoundEffect("shieldCardSound");
    }
}

/*
 * Sets doubleActive on the card owner's manager, so that owner's next shot or heal counts double.
 * ShootEffect and HealEffect clear the flag when they use it.
 */
using UnityEngine;

public class DoubleDamageEffect : ICardEffect
{

    private static CardManager cm;
    private static EnemyManager em;
    private static PlayerManager pm;

    /// <summary>
    /// Each new effect refreshes the shared static references from the current singletons.
    /// </summary>
    public DoubleDamageEffect()
    {
        cm = CardManager.instance;
        em = EnemyManager.instance;
        pm = PlayerManager.instance;
    }

    /**
     * Activates the double flag into the corresponding character 
     */
    public void ApplyEffect(bool isOwnedByPlayer)
    {
        if (isOwnedByPlayer)
        {
            pm.doubleActive = true;
        }
        else
        {
            em.doubleActive = true;
        }
    }
}

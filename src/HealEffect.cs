/*
 * Heals the card's owner through its manager's Heal, which adds 2 hearts instead of 1 when
 * doubleActive is set. The flag is then cleared so the double is spent.
 */
using UnityEngine;

public class HealEffect : ICardEffect
{
    /// <summary>
    /// These are read once for the type, not refreshed per construction like in the other effects.
    /// </summary>
    private static PlayerManager pm = PlayerManager.instance;
    private static EnemyManager em = EnemyManager.instance;

    [SerializeField] private CardManager cm;

    /**
    * MAKES PLAYER OR IA HEAL, AND DISABLES DOUBLE FLAG
    */
    public void ApplyEffect(bool isOwnedByPlayer)
    { 
        if (isOwnedByPlayer)
        {
            pm.Heal();
            pm.doubleActive = false;
        }
        else
        {
            em.Heal();
            em.doubleActive = false;
        }

        AudioManager.Instance.PlaySoundEffect("healCardSound");
    }
}

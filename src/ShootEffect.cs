using UnityEngine;

public class ShootEffect : ICardEffect
{

    private static CardManager cm;
    private static EnemyManager em;
    private static PlayerManager pm;

    public ShootEffect()
    {
        cm = CardManager.instance;
        em = EnemyManager.instance;
        pm = PlayerManager.instance;
    }

    /**
    * CHECK FOR THE SHIELD AND DOUBLE DAMAGE 
    *   if(isPlayer, the Enemy/IA is gonna get damaged, if not, hurt the player)
    */
    public void ApplyEffect(bool isOwnedByPlayer)
    {
        // Damage table: plain shot 1, double 2, shield 0, double against shield 1.
        int DMG = 1;


        if (isOwnedByPlayer) // Enemy should be the one taking damage
        {
            if (pm.doubleActive)
                DMG = 2;
            if (em.shieldActive)
                DMG = 0;
            if (pm.doubleActive && em.shieldActive)
                DMG = 1;

            // The target's hearts go back to their value at the start of the round, undoing a Heal
            // of the same round, and then the damage is applied. Example: 4 hearts, healed to 5,
            // plain shot gives 4 - 1 = 3.
            em.currentHearts = em.lifeBeforeHeal;
            em.GetDamaged(DMG);
            // The shooter's double and the target's shield are used up by this shot even when the
            // damage is 0.
            pm.doubleActive = false;
            em.shieldActive = false;

        }
        else
        {
            if (em.doubleActive)
                DMG = 2;
            if (pm.shieldActive)
                DMG = 0;
            if (em.doubleActive && pm.shieldActive)
                DMG = 1;

            pm.currentHearts = pm.lifeBeforeHeal;
            pm.GetDamaged(DMG);
            em.doubleActive = false;
            pm.shieldActive = false;
        }

        AudioManager.Instance.PlaySoundEffect("shootCardSound");
    }

}

using UnityEngine;

public class PlayerManager : MonoBehaviour
{
    public static PlayerManager instance;

    public int currentHearts;
    public int lifeBeforeHeal;

    public bool shieldActive;
    public bool doubleActive;

    void Awake()
    {
        // Instancia singleton
        if (instance != null && instance != this)
        {
            Destroy(this.gameObject);
            return;
        }
        else
        {
            instance = this;
            DontDestroyOnLoad(this.gameObject);
        }
    }

    /// <summary>
    /// Reduces the player's hearts by a defined amount
    /// </summary>
    public void GetDamaged(int dmg)
    {
        currentHearts -= dmg;
    }

    /// <summary>
    /// Increases the player's hearts, by 2 with the double active
    /// </summary>
    public void Heal()
    {
        lifeBeforeHeal = currentHearts;
        if (doubleActive)
        {
            currentHearts += 2;
        }
        else
        {
            currentHearts += 1;
        }
    }
}

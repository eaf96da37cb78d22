using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class EnemyManager : MonoBehaviour
{
    public static EnemyManager instance;

    public int maxHearts = 10;
    public int currentHearts;
    public int lifeBeforeHeal;
    [SerializeField] public CardManager cm;
    [SerializeField] public Animator EnemyAnimator;
    public CardArea enemyHand;

    [SerializeField] int money;
    [SerializeField] int heartMoneyWorth;

    [SerializeField] private Sprite emptyHeartSprite;
    [SerializeField] private Sprite fullHeartSprite;


    [SerializeField] Image UI_OpponentPortrait;
    [SerializeField] Image UI_OpponentNameInXino;
    [SerializeField] TMPro.TMP_Text UI_OpponentNameInNormal;
    [SerializeField] TMPro.TMP_Text UI_OpponentCommentary;
    [SerializeField] GameObject[] enemyHeartObjects;
    [SerializeField] private SuspicionBar susBar;

    public int suspicionValue;
    public int suspicionLevel;

    public GameObject eliminatedImage;

    public bool shieldActive;
    public bool doubleActive;

    private OpponentData opponent;

    public void resetSuspicion()
    {
        // Lowers suspicion by 50 with a floor of 0, for example 65 → 15, which is level 0.
        suspicionValue = System.Math.Max(0, suspicionValue - 50);
        setSuspicionLevel();
        susBar.SetValue(suspicionValue);
    }

    /// <summary>
    /// The suspicion level value defines the sprites used for enemy cards sleeves
    /// </summary>
    public void setSuspicionLevel()
    {
        Debug.Log(suspicionValue);
        // Bands: up to 40 is level 0, 41 to 70 is level 1, above 70 is level 2.
        if (suspicionValue <= 40)
            suspicionLevel = 0;
        if (suspicionValue > 40 && suspicionValue <= 70)
            suspicionLevel = 1;
        if (suspicionValue > 70)
            suspicionLevel = 2;
    }

    /// <summary>
    /// The suspicion value defines the color of the suspicion indicator
    /// </summary>
    public void changeSuspicionBar()
    {
        // Reads suspicionLevel, so setSuspicionLevel must run first. The level is not recomputed
        // after the decay, so 45 → 35 stays level 1 until the next call.
        int valor = 0;
        if (suspicionLevel == 0)
            valor = 5;
        else if (suspicionLevel == 1)
            valor = 10;
        else if (suspicionLevel == 2)
            valor = 15;
        // Floors at 0: 12 at level 1 becomes 0, not 2.
        suspicionValue = suspicionValue - valor <= 0 ? 0 : suspicionValue -= valor;
        susBar.SetValue(suspicionValue);
    }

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

    void Start()
    {
        shieldActive = false;
        doubleActive = false;
        
        setEnemyHearts();
    }

    /**
     * When the round starts, resets the enemy with the new opponent
     */
    public void ResetEnemy(OpponentData opponent)
    {
        this.opponent = opponent;
        shieldActive = false;
        doubleActive = false;
        currentHearts = opponent.startingHearts;

        UI_OpponentPortrait.sprite = opponent.portrait;
        UI_OpponentNameInXino.sprite = opponent.nameXino;
        UI_OpponentNameInNormal.text = opponent.nameRomaji;

        setEnemyHearts();
    }


    /**
     * IA plays a Reload on the first round if it can, otherwise a random card
     */
    public bool MakePlay(int currentRound)
    {
        //AI WILL ALWAYS PLAY A RELOAD ON FIRST ROUND IF HAVE AVAILABLE
        if(currentRound == 1 && checkIfCardAvailable("Reload"))
        {
            // Plays the first Reload in hand order. Returns false only when the hand is empty.
            cm.enemyPlay(getCardOfTheChoosenType("Reload"));
            return true;
        }
        else if (enemyHand.cards.Count > 0)
        {
            cm.enemyPlay(enemyHand.cards[Random.Range(0, enemyHand.cards.Count)]);
            return true;
        }
        return false;
    }

    //RETURNS THE CARD renember to check for null, in case the IA doest have a card of that type
    private Card getCardOfTheChoosenType(string cardTypeNeeded)
    {
        foreach (Card card in enemyHand.cards)
        {
            if (card.cardType.cardType == cardTypeNeeded)
            {
                return card;
            }
        }
        return null;
    }

    private bool checkIfCardAvailable(string cardTypeNeeded)
    {
        return getCardOfTheChoosenType(cardTypeNeeded) != null;
    }

    /// <summary>
    /// Reduces the IA's hearts by a defined amount
    /// </summary>
    public void GetDamaged(int dmg)
    {
        EnemyAnimator.SetTrigger("HitAnimation");
        // There is no lower bound, so hearts can drop below 0 and the UI then shows every heart
        // empty.
        currentHearts -= dmg;
        setEnemyHearts();
    }

    /// <summary>
    /// Increases the IA's hearts by a defined amount
    /// </summary>
    public void Heal()
    {
        // Records hearts before healing. ShootEffect restores this value before applying damage.
        lifeBeforeHeal = currentHearts;
        // Doble Curación
        if (doubleActive)
        {
            currentHearts += 2;

        }// Curación Normal
        else
        {
            currentHearts += 1;
        }
        setEnemyHearts();
    }

    /// <summary>
    /// Updates the number of hearts for the Enemy's UI
    /// </summary>
    public void setEnemyHearts()
    {
        Debug.Log("playerHearts = " + currentHearts);

        // Walks maxHearts entries, so enemyHeartObjects needs at least that many. Hearts above
        // maxHearts are not shown.
        for (int i = 0; i < maxHearts; i++)
        {
            if (i < currentHearts)
            {
                enemyHeartObjects[i].GetComponent<Image>().sprite = fullHeartSprite;
            }
            else
            {
                enemyHeartObjects[i].GetComponent<Image>().sprite = emptyHeartSprite;
            }
        }
    }
}

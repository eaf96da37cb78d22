using System.Collections;
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class CardManager : MonoBehaviour
{
    public static CardManager instance;
    public static EnemyManager enemyManager;

    [SerializeField] public int CardsInHand { get; set; }
    [SerializeField] public int CardsInTable { get; set; }
    [SerializeField] public int CardsInSleeve { get; set; }

    [SerializeField] private TMP_Text playerHandCounter;
    [SerializeField] private TMP_Text IAHandCounter;
    [SerializeField] private TMP_Text tableCounter;
    [SerializeField] private TMP_Text lootDeckCounter;
    [SerializeField] private TMP_Text discardPileCounter;

    [SerializeField] Image EnemyPlayedCard;
    [SerializeField] Image PlayerPlayedCard;
    [SerializeField] CardArea PlayerHand;
    [SerializeField] CardArea IAHand;
    [SerializeField] CardArea Table;
    [SerializeField] CardArea LootDeck;
    [SerializeField] CardArea Discards;
    [SerializeField] GameObject shootCardPrefab;

    public bool showingResult = false;

    void Awake()
    {
        // Singleton
        if (instance != null && instance != this)
        {
            Destroy(this.gameObject);
            return;
        }
        // This one survives scene loads. Any later CardManager destroys its whole GameObject.
        instance = this;
        DontDestroyOnLoad(this.gameObject);
    }

    private void Start()
    {
        // Read in Start rather than Awake, so EnemyManager.Awake has already set its instance.
        enemyManager = EnemyManager.instance;
    }

    void Update()
    {
        playerHandCounter.text = PlayerHand.cards.Count.ToString();
        IAHandCounter.text = IAHand.cards.Count.ToString();
        tableCounter.text = Table.cards.Count.ToString();
        lootDeckCounter.text = LootDeck.cards.Count.ToString();
        discardPileCounter.text = Discards.cards.Count.ToString();
    }

    public void DrawCard(bool isPlayer, bool shoot)
    {
        // Visibility is set after the card is placed and overrides the activation PutCardInArea
        // does. The player's card is shown and the opponent's is hidden.
        if(isPlayer)
            DrawCard(isPlayer, shoot, PlayerHand).gameObject.SetActive(true);
        else
            DrawCard(isPlayer, shoot, IAHand).gameObject.SetActive(false);
    }

    /**
     * Initial draw cards, first round is for player cards, second for IA cards 
     */
    public void PopulateHand()
    {
        // Only an empty hand is refilled, with three non-shoot cards for each side.
        if (PlayerHand.cards.Count <= 0)
        {
            DrawCard(true, false);
            DrawCard(true, false);
            DrawCard(true, false);
        }

        if (IAHand.cards.Count <= 0)
        {
            DrawCard(false, false);
            DrawCard(false, false);
            DrawCard(false, false);
        }
        AudioManager.Instance.PlaySoundEffect("lootCardSound");
    }

    /**
     * If the player draws a card in the wrong moment, or draw a Shoot card.
     * Shoot draws increases suspicion a lot.
     * 
     * Else draws a card, skill or whatever (non-Shoot card)
     * At this point this can only be a skill card because you can't draw when shooting,
     */
    public void DrawCheat(bool shoot)
    {
        DrawCard(true, shoot, PlayerHand);

        // A shoot raises suspicion by 30 and anything else by 10. The level is computed on the
        // raised value, then the bar decays it by 5, 10 or 15 for that level. Example: 35 + 10 =
        // 45, level 1, minus 10 gives 35.
        if (shoot)
        {
            enemyManager.suspicionValue += 30;
        }
        else
        {
            enemyManager.suspicionValue += 10;
        }

        enemyManager.setSuspicionLevel();
        enemyManager.changeSuspicionBar();
        AudioManager.Instance.PlaySoundEffect("pickCardSound");

        // Checked after the decay. From 95, a shoot gives 125 - 15 = 110 and the game is over.
        // From 80, a non-shoot draw gives 90 - 15 = 75 and play continues.
        if (enemyManager.suspicionValue >= 100)
        {
            MenuManager.Instance.ActivateGameOverMenu();
        }
    }

    /**
     * Sends the card to it's corresponding parent (?). 
     * If card is a shoot the card is drawn from the shootCardPrefab (always). Else the card is picked from the loot deck (Reload, Shield, Double, etc)
     * Choose a random card from the available cards
     * Draw the card into someone's hand
     * If no available space, immediately send the card to the discards pile
     */
    private Card DrawCard(bool isPlayer, bool shoot, CardArea playerOrIA)
    {
        AudioManager.Instance.PlaySoundEffect("pickCardSound");

        if (!shoot)
        {
            if (LootDeck.cards.Count > 0)
            {
                Card card = LootDeck.cards[Random.Range(0, LootDeck.cards.Count)];
                // Ownership is set before placing the card because PutCardInArea branches on
                // ownedByPlayer.
                card.ownedByPlayer = isPlayer;

                if (!playerOrIA.PutCardInArea(card))
                {
                    Discards.PutCardInArea(card);
                    // A card that did not fit is marked as not the player's, so clicking it does
                    // nothing.
                    card.ownedByPlayer = false;
                }
                LootDeck.RemoveCard(card);
                return card;
            }
            else
            {
                // An empty loot deck takes the whole discard pile back and retries. At least one
                // non-shoot card must be in one of the two piles for the retry to find one.
                ShuffleDiscardsIntoLoot();
                return DrawCard(isPlayer, shoot, playerOrIA);
            }
        }
        else
        {
            // Shoot cards are always new instances and never come from the loot deck.
            Card card = Instantiate(shootCardPrefab).GetComponent<Card>();
            card.ownedByPlayer = isPlayer;

            if (!playerOrIA.PutCardInArea(card))
            {
                Discards.PutCardInArea(card);
                card.ownedByPlayer = false;
            }

            return card;
        }
    }

    private void ShuffleDiscardsIntoLoot()
    {
        // Iterates over a copy because RemoveCard changes Discards.cards during the loop.
        foreach (Card card in Discards.cards.ToList())
        {
            Discards.RemoveCard(card);
            // Shoot cards are new instances on each draw, so they do not go back into the loot deck.
            if (card.cardType.cardType == "Shoot")
                Destroy(card.gameObject);
            else
                LootDeck.PutCardInArea(card);
        }
    }


    /**
     * If Table is not fully occupied returns (no cards to be resolved)
     * Show cards of both players
     * Apply effects of the other cards (skills science cards, not shooting cards)
     * Apply effects of the shooting cards
     */
    public bool ResolveCardsInTable()
    {
        // Resolves only once the table is full.
        if (Table.cards.Count < Table.maxCards)
            return false;

        // Shots restore these, so that a heal of this round is undone and earlier rounds count.
        enemyManager.lifeBeforeHeal = enemyManager.currentHearts;
        PlayerManager.instance.lifeBeforeHeal = PlayerManager.instance.currentHearts;

        ShowPlayedCards();

        // Non-shoot cards go first so shield, double and heal flags are set before any shot reads
        // them. Both loops iterate over copies because RemoveCard edits Table.cards.
        foreach (Card card in Table.cards.ToList())
        {
            if (card.cardType.cardType != "Shoot")
            {
                card.PlayCard();
                Table.RemoveCard(card);
                card.gameObject.SetActive(false);
                Discards.PutCardInArea(card);
            }
        }
            

        foreach (Card card in Table.cards.ToList())
        {
            card.PlayCard();
            Table.RemoveCard(card);
            card.gameObject.SetActive(false);
            Discards.PutCardInArea(card);
        }
        return true;
    }

    /**
    * Makes a visual representation of the cards that were played and opens a screen for a short time
    */
    private void ShowPlayedCards()
    {
        showingResult = true;
        Debug.Log("EnemyPlayedCard"+EnemyPlayedCard.gameObject.name);
        Debug.Log("PlayerPlayedCard"+PlayerPlayedCard.gameObject.name);

        // Index 0 is taken as the opponent's card and index 1 as the player's. This relies on the
        // opponent's card being added to the table first.
        PlayerPlayedCard.sprite = Table.cards[1].GetComponent<SpriteRenderer>().sprite;
        EnemyPlayedCard.sprite = Table.cards[0].GetComponent<SpriteRenderer>().sprite;


        PlayerPlayedCard.gameObject.SetActive(true);
        EnemyPlayedCard.gameObject.SetActive(true);
        AudioManager.Instance.PlaySoundEffect("revealCardSound");
        // showingResult stays true for 2 seconds, and card clicks are ignored during that time.
        StartCoroutine(CuentaAtras(2));
    }

    private IEnumerator CuentaAtras(float segundos)
    {
        // Espera durante los segundos especificados
        yield return new WaitForSeconds(segundos);

        // Código que se ejecutará después de la cuenta atrás
        PlayerPlayedCard.gameObject.SetActive(false);
        EnemyPlayedCard.gameObject.SetActive(false);
        showingResult = false;
    }

    /**
     * Takes the card from the UI and puts it in the table CardArea
     */
    public void HandTableSwitch(Card card, bool isVisible)
    {
        card.gameObject.SetActive(isVisible);

        // A card not found in the hand is treated as being on the table and moved back into the
        // hand. A card that does not fit where it goes is put back in the area it came from.
        if (PlayerHand.RemoveCard(card))
        {
            if (!Table.PutCardInArea(card))
                PlayerHand.PutCardInArea(card);
        }
        else
        {
            Table.RemoveCard(card);
            if (!PlayerHand.PutCardInArea(card))
                Table.PutCardInArea(card);
        }
        AudioManager.Instance.PlaySoundEffect("dropCardSound");
    }

    /**
     * Allow's the PC to play the card it wants to play, normally called in turn based games
     */
    public void enemyPlay(Card card)
    {
        if (IAHand.RemoveCard(card))
        {
            if (!Table.PutCardInArea(card))
                IAHand.PutCardInArea(card);
        }
        else
        {
            // Throws if the card is not in the opponent's hand.
            throw new System.Exception($"Enemy has no cards of type: {card.cardType.cardType}");
        }
    }

    /**
     * Clean's all the areas of the UI to start a new round
     */
    public void CleanGame()
    {
        // Only slot flags are reset. Card lists, the loot deck and the discards are left
        // unchanged.
        Table.Reset();
        PlayerHand.Reset();
        IAHand.Reset();
    }
}

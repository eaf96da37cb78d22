// The game's scene, built in code as Unity's loader would build it from the scene file: objects,
// components and serialized fields, with blank placeholders for art and sound.
using System.Collections.Generic;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds the scene in its constructor and keeps the references that the host and the tests read
/// afterwards.
/// </summary>
public class Scene
{
    public CardManager cm;
    public CardArea playerHand, table, iaHand, lootDeck, discards;
    public TMP_Text[] counters = new TMP_Text[5];
    public Image enemyPlayedCard, playerPlayedCard;
    public GameObject shootCardPrefab;
    public EnemyManager em;
    public PlayerManager pm;
    public Image[] hearts = new Image[10];
    /// <summary>
    /// The same Sprite instance goes to EnemyManager as fullHeartSprite, so counting hearts by
    /// reference to it works.
    /// </summary>
    public Sprite fullHeart = new Sprite { name = "fullHeart" };
    public Image opponentPortrait, opponentNameXino, suspicionFill;
    public TMP_Text opponentName;
    public GameObject gameOverMenu = new GameObject("GameOverMenu");
    /// <summary>
    /// Two opponents, starting with 5 and 7 hearts; the host's "opponent N" counts from 1.
    /// </summary>
    public OpponentData[] opponents = { Opponent(5, "Goro"), Opponent(7, "Mei") };

    /// <summary>
    /// Each Make or AddComponent on an active object wakes the component at once, so Awake runs
    /// before the fields set here; Start waits for the first RunFrame, when every field is in
    /// place.
    /// </summary>
    public Scene()
    {
        GameObject manager = new GameObject("GameManager");
        cm = manager.AddComponent<CardManager>();
        manager.AddComponent<DebtManager>();
        // The player's hand has five slots at y -3 and the table two at y 0; a maxCards of -1
        // gives no slots.
        playerHand = Area("PlayerHand", 5, -3f);
        table = Area("Table", 2, 0f);
        iaHand = Area("IAHand", -1, 3f);
        lootDeck = Area("LootDeck", -1, 0f);
        discards = Area("Discards", -1, 0f);
        string[] counterFields = { "playerHandCounter", "IAHandCounter", "tableCounter", "lootDeckCounter", "discardPileCounter" };
        for (int i = 0; i < counters.Length; i++)
            Set(cm, counterFields[i], counters[i] = Make<TMP_Text>(counterFields[i]));
        Set(cm, "EnemyPlayedCard", enemyPlayedCard = Make<Image>("EnemyPlayedCard"));
        Set(cm, "PlayerPlayedCard", playerPlayedCard = Make<Image>("PlayerPlayedCard"));
        enemyPlayedCard.gameObject.SetActive(false);
        playerPlayedCard.gameObject.SetActive(false);
        Set(cm, "PlayerHand", playerHand);
        Set(cm, "IAHand", iaHand);
        Set(cm, "Table", table);
        Set(cm, "LootDeck", lootDeck);
        Set(cm, "Discards", discards);
        // The Shoot prefab is a hidden card kept out of every area; the tests get Shoot cards by
        // cloning it.
        Set(cm, "shootCardPrefab", shootCardPrefab = NewCard("Shoot").gameObject);
        // The loot deck starts with four cards of each of five types, 20 hidden cards and no
        // Shoot.
        foreach (string type in new[] { "Reload", "Shield", "Heal", "DoubleDamage", "Loot" })
            for (int i = 0; i < 4; i++)
                lootDeck.cards.Add(NewCard(type));

        em = Make<EnemyManager>("EnemyManager");
        em.cm = cm;
        em.EnemyAnimator = Make<Animator>("Enemy");
        em.enemyHand = iaHand;
        GameObject[] heartObjects = new GameObject[hearts.Length];
        for (int i = 0; i < hearts.Length; i++)
            heartObjects[i] = (hearts[i] = Make<Image>("Heart" + i)).gameObject;
        Set(em, "enemyHeartObjects", heartObjects);
        Set(em, "fullHeartSprite", fullHeart);
        Set(em, "emptyHeartSprite", new Sprite { name = "emptyHeart" });
        Set(em, "UI_OpponentPortrait", opponentPortrait = Make<Image>("OpponentPortrait"));
        Set(em, "UI_OpponentNameInXino", opponentNameXino = Make<Image>("OpponentNameInXino"));
        Set(em, "UI_OpponentNameInNormal", opponentName = Make<TMP_Text>("OpponentName"));
        Set(em, "UI_OpponentCommentary", Make<TMP_Text>("OpponentCommentary"));
        SuspicionBar bar = Make<SuspicionBar>("SuspicionBar");
        Set(bar, "fill", suspicionFill = Make<Image>("SuspicionFill"));
        // The stub Image starts full, so the bar is set to empty here.
        suspicionFill.fillAmount = 0f;
        Set(em, "susBar", bar);
        em.eliminatedImage = new GameObject("EliminatedImage");
        em.eliminatedImage.SetActive(false);

        pm = Make<PlayerManager>("PlayerManager");
        pm.currentHearts = 5;
        MenuManager menu = Make<MenuManager>("MenuManager");
        menu.moneyText = Make<TMP_Text>("MoneyText");
        menu.moneyText.text = "0";
        gameOverMenu.SetActive(false);
        Set(menu, "gameOverMenu", gameOverMenu);

        AudioManager audio = Make<AudioManager>("AudioManager");
        audio.musicSource = audio.gameObject.AddComponent<AudioSource>();
        // Every public AudioClip field gets a clip named after it, of 44100 samples at 44100 Hz,
        // so each sound lasts one second.
        foreach (FieldInfo field in typeof(AudioManager).GetFields())
            if (field.FieldType == typeof(AudioClip))
                field.SetValue(audio, AudioClip.Create(field.Name, 44100, 1, 44100, false));
        audio.musicSource.clip = audio.mainMenuMusic;
        // Constructing a Camera sets Camera.main in the stub.
        Make<Camera>("Main Camera");
    }

    static T Make<T>(string name) where T : Component, new() => new GameObject(name).AddComponent<T>();

    /// <summary>
    /// GetField returns null for a name that does not exist, so a misspelt field throws
    /// NullReferenceException.
    /// </summary>
    static void Set(object target, string field, object value) =>
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(target, value);

    // Slots two units apart, centred on x = 0; unbounded areas have none.
    static CardArea Area(string name, int maxCards, float y)
    {
        CardArea area = Make<CardArea>(name);
        area.maxCards = maxCards;
        area.cards = new List<Card>();
        // Max with 0 turns the -1 of an unbounded area into an empty slot array.
        Transform[] slots = new Transform[System.Math.Max(maxCards, 0)];
        for (int i = 0; i < slots.Length; i++)
        {
            slots[i] = new GameObject(name + "Slot" + i).transform;
            // The x position is 2i - maxCards + 1, so five slots sit at -4, -2, 0, 2, 4 and two
            // slots at -1, 1.
            slots[i].position = new Vector3(2f * i - maxCards + 1f, y, 0f);
        }
        Set(area, "evenCardSlots", slots);
        return area;
    }

    // A hidden card, as the loot deck's cards and the Shoot prefab are.
    static Card NewCard(string type)
    {
        GameObject go = new GameObject(type);
        // Deactivating the object before the components are added means no Awake runs on them
        // until the card is first activated.
        go.SetActive(false);
        Card card = go.AddComponent<Card>();
        card.cardType = ScriptableObject.CreateInstance<CardType>();
        card.cardType.cardType = type;
        go.AddComponent<SpriteRenderer>().sprite = new Sprite { name = type };
        go.AddComponent<BoxCollider2D>();
        go.AddComponent<Dragable>();
        return card;
    }

    static OpponentData Opponent(int hearts, string name)
    {
        OpponentData opponent = ScriptableObject.CreateInstance<OpponentData>();
        opponent.startingHearts = hearts;
        opponent.nameRomaji = name;
        opponent.portrait = new Sprite { name = name + "Portrait" };
        opponent.nameXino = new Sprite { name = name + "NameInXino" };
        return opponent;
    }
}

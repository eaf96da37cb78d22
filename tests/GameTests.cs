/*
 * Checks the game's scripts with xUnit against one Scene, built on first use and advanced by hand
 * with RunFrame; parallel runs are off because every test shares that scene and the static
 * singletons. Most tests call Fresh first, which waits out any two-second display, puts every
 * non-Shoot card back in the loot deck, leaves Shoot clones hidden outside all areas and frees the
 * slots. Give, Click and Round then stage plays through the managers and the cards' mouse
 * messages, while Play applies one card's effect without the table.
 */
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// One scene for the whole run, as HealEffect keeps the managers that it first reads; each test
// sets the state that it reads.
public class GameTests
{
    static readonly Scene scene = Load();
    static EnemyManager em => scene.em;
    static PlayerManager pm => scene.pm;

    static Scene Load()
    {
        Scene loaded = new Scene();
        MonoBehaviour.RunFrame(0.1f);
        return loaded;
    }

    // Every non-shoot card back in the loot deck, all slots free, no result showing.
    static void Fresh()
    {
        // Two seconds outlast the result display, whose end is checked after 1.9 and 2.0 seconds
        // below, and the one-second sound effects.
        MonoBehaviour.RunFrame(2f);
        foreach (CardArea area in new[] { scene.playerHand, scene.table, scene.iaHand, scene.discards })
        {
            foreach (Card card in area.cards.ToList())
            {
                area.RemoveCard(card);
                card.gameObject.SetActive(false);
                if (card.cardType.cardType != "Shoot")
                    scene.lootDeck.PutCardInArea(card);
            }
        }
        scene.cm.CleanGame();
    }

    /// <summary>
    /// A non-Shoot card is the loot deck's first card of that type and is left in the deck, and
    /// First throws when none is left. A Shoot is a fresh, inactive clone of the prefab.
    /// </summary>
    static Card Take(string type) =>
        type == "Shoot" ? Object.Instantiate(scene.shootCardPrefab).GetComponent<Card>() : scene.lootDeck.cards.First(c => c.cardType.cardType == type);

    static Card Give(bool player, string type)
    {
        Card card = Take(type);
        scene.lootDeck.RemoveCard(card);
        card.ownedByPlayer = player;
        (player ? scene.playerHand : scene.iaHand).PutCardInArea(card);
        return card;
    }

    static void Click(Card card)
    {
        // Unlike the host's Press, no mouse position is set here.
        card.gameObject.SendMessage("OnMouseDown");
        card.gameObject.SendMessage("OnMouseUp");
    }

    /// <summary>
    /// The opponent's card goes down first through enemyPlay, then the player's by click; the
    /// two-second frame after resolving ends the display, which would otherwise refuse the next
    /// round's click.
    /// </summary>
    static bool Round(string theirs, string mine)
    {
        scene.cm.enemyPlay(Give(false, theirs));
        Click(Give(true, mine));
        bool resolved = scene.cm.ResolveCardsInTable();
        MonoBehaviour.RunFrame(2f);
        return resolved;
    }

    static void Hearts(int player, int opponent)
    {
        // Sets lifeBeforeHeal along with the hearts and clears all four shield and double flags.
        pm.currentHearts = pm.lifeBeforeHeal = player;
        em.currentHearts = em.lifeBeforeHeal = opponent;
        pm.shieldActive = pm.doubleActive = em.shieldActive = em.doubleActive = false;
    }

    // A card's effect alone, without the table.
    static void Play(bool player, string type)
    {
        // The card is not removed from the loot deck, so the next call can play the same non-Shoot
        // card again.
        Card card = Take(type);
        card.ownedByPlayer = player;
        card.PlayCard();
    }

    static int HeartsShown() => scene.hearts.Count(h => h.sprite == scene.fullHeart);

    static string Money(int hearts, string before)
    {
        MenuManager.Instance.moneyText.text = before;
        DebtManager.Instance.PayDebt(hearts);
        return MenuManager.Instance.moneyText.text;
    }

    [Fact]
    public void TheSceneWakesWithOneOfEachManagerAndLiveCounters()
    {
        Fresh();
        Give(true, "Heal");
        MonoBehaviour.RunFrame(0.1f);
        // Checked after a frame, in the order hand, opponent's hand, table, loot deck, discards.
        Assert.Equal(new[] { "1", "0", "0", scene.lootDeck.cards.Count.ToString(), "0" }, scene.counters.Select(c => c.text));

        // A second AudioManager, CardManager or EnemyManager is removed along with its whole
        // object at once, since the stub destroys immediately.
        Assert.True(new GameObject("Copy").AddComponent<AudioManager>().gameObject == null);
        Assert.True(new GameObject("Copy").AddComponent<CardManager>().gameObject == null);
        Assert.True(new GameObject("Copy").AddComponent<EnemyManager>().gameObject == null);
        // A second DebtManager loses only its component, and its object stays.
        DebtManager debt = new GameObject("Copy").AddComponent<DebtManager>();
        Assert.True(debt == null);
        Assert.False(debt.gameObject == null);
        Assert.Same(scene.cm, CardManager.instance);
        Assert.Same(em, EnemyManager.instance);
    }

    [Fact]
    public void DealingFillsOnlyEmptyHandsWithThree()
    {
        Fresh();
        int loot = scene.lootDeck.cards.Count;
        scene.cm.PopulateHand();
        Assert.Equal(3, scene.playerHand.cards.Count(c => c.gameObject.activeSelf));
        Assert.Equal(3, scene.iaHand.cards.Count(c => !c.gameObject.activeSelf));
        // A second deal changes nothing while both hands hold cards, so six cards left the deck in
        // all.
        scene.cm.PopulateHand();
        Assert.Equal(loot - 6, scene.lootDeck.cards.Count);
    }

    [Fact]
    public void DrawingFromAnEmptyLootDeckTakesTheDiscardsBackAndAFullHandDiscards()
    {
        Fresh();
        foreach (Card card in scene.lootDeck.cards.ToList())
        {
            scene.lootDeck.RemoveCard(card);
            scene.discards.PutCardInArea(card);
        }
        int all = scene.discards.cards.Count;
        // This Shoot must not come back: the loot deck ends at all minus six, with all counted
        // before the Shoot was added.
        scene.discards.PutCardInArea(Take("Shoot"));
        // Six draws go into a five-slot hand: five land there, and the sixth ends as the only
        // discard and is not marked as the player's.
        for (int i = 0; i < 6; i++)
            scene.cm.DrawCard(true, false);
        Assert.Equal(5, scene.playerHand.cards.Count);
        Assert.False(scene.discards.cards.Single().ownedByPlayer);
        Assert.Equal(all - 6, scene.lootDeck.cards.Count);
        Assert.DoesNotContain(scene.lootDeck.cards.Concat(scene.playerHand.cards).Concat(scene.discards.cards), c => c.cardType.cardType == "Shoot");
    }

    [Fact]
    public void ClickingMovesOnlyThePlayersCardBetweenHandAndTable()
    {
        Fresh();
        Card mine = Give(true, "Heal"), theirs = Give(false, "Shield"), other = Give(true, "Loot");
        scene.cm.enemyPlay(theirs);
        Click(mine);
        Click(other);
        Assert.Equal(new[] { theirs, mine }, scene.table.cards);
        // Table slots sit at x -1 and 1, so the player's card takes the second one.
        Assert.Equal(1f, mine.transform.position.x);
        Assert.Contains(other, scene.playerHand.cards);
        // Clicking the opponent's card does nothing; clicking the player's card on the table takes
        // it back to the hand.
        Click(theirs);
        Click(mine);
        Assert.Equal(new[] { theirs }, scene.table.cards);
        Assert.Contains(mine, scene.playerHand.cards);
        scene.cm.showingResult = true;
        Click(mine);
        scene.cm.showingResult = false;
        Assert.Contains(mine, scene.playerHand.cards);
        Click(mine);
        // Four Reloads fill the five-slot hand, so the card on the table cannot return.
        for (int i = 0; i < 4; i++)
            Give(true, "Reload");
        Click(mine);
        Assert.Equal(new[] { theirs, mine }, scene.table.cards);
    }

    [Fact]
    public void ADraggedCardFollowsTheMouseWithItsGrabOffset()
    {
        Fresh();
        Card card = Give(true, "Loot");
        BoxCollider2D collider = card.GetComponent<BoxCollider2D>();
        // The press happens at the origin and the mouse then moves by (3, 2); the card moves by
        // the same amount, keeping its offset from the mouse.
        Input.mousePosition = new Vector3(0f, 0f, 0f);
        card.gameObject.SendMessage("OnMouseDown");
        Vector3 grabbed = card.transform.position;
        Input.mousePosition = new Vector3(3f, 2f, 0f);
        MonoBehaviour.RunFrame(0.1f);
        Assert.Equal(grabbed.x + 3f, card.transform.position.x, 3);
        Assert.Equal(grabbed.y + 2f, card.transform.position.y, 3);
        // While the card is held, its collider is 0.1 wide; after release it is 1 high.
        Assert.Equal(0.1f, collider.size.x, 3);
        card.gameObject.SendMessage("OnMouseUp");
        Assert.Equal(1f, collider.size.y);
    }

    [Fact]
    public void CheatingDrawsIntoTheHandAndShowsTheSuspicion()
    {
        Fresh();
        em.suspicionValue = 0;
        scene.cm.DrawCheat(true);
        Assert.Equal("Shoot", scene.playerHand.cards.Single().cardType.cardType);
        // The bar shows 0.25 after a Shoot cheat from 0, which at value / 100 is a suspicion of
        // 25.
        Assert.Equal(0.25f, scene.suspicionFill.fillAmount, 3);
        Assert.False(scene.gameOverMenu.activeSelf);
    }

    [Fact]
    public void CheatArithmeticGameOverAndSuspicionBands()
    {
        Fresh();
        // Each tuple gives a starting suspicion and a cheat kind, then the value and level
        // expected after the cheat.
        foreach ((int before, bool shoot, int after, int level) in new[] { (35, false, 35, 1), (80, false, 75, 2) })
        {
            em.suspicionValue = before;
            scene.cm.DrawCheat(shoot);
            Assert.Equal((after, level), (em.suspicionValue, em.suspicionLevel));
        }
        Assert.False(scene.gameOverMenu.activeSelf);
        // A Shoot cheat from 95 opens the game-over menu, which is then hidden again for later
        // tests.
        em.suspicionValue = 95;
        scene.cm.DrawCheat(true);
        Assert.True(scene.gameOverMenu.activeSelf);
        scene.gameOverMenu.SetActive(false);

        // The level changes between 40 and 41 and between 70 and 71.
        foreach ((int value, int level) in new[] { (40, 0), (41, 1), (70, 1), (71, 2) })
        {
            em.suspicionValue = value;
            em.setSuspicionLevel();
            Assert.Equal(level, em.suspicionLevel);
        }
    }

    [Fact]
    public void TheOpponentPlaysACardOrAnswersFalse()
    {
        Fresh();
        Assert.False(em.MakePlay(2));
        Card card = Give(false, "Heal");
        Assert.True(em.MakePlay(2));
        Assert.Equal(new[] { card }, scene.table.cards);
        Fresh();
        // After the player has clicked two cards, the opponent's Heal stays in its hand.
        Click(Give(true, "Loot"));
        Click(Give(true, "Shield"));
        card = Give(false, "Heal");
        em.MakePlay(2);
        Assert.Contains(card, scene.iaHand.cards);
    }

    [Fact]
    public void TheOpponentOpensWithAReloadAndPlaysOnlyCardsItHolds()
    {
        Fresh();
        Give(false, "Heal");
        Card reload = Give(false, "Reload");
        // In round 1, the opponent holding a Heal and a Reload plays the Reload.
        Assert.True(em.MakePlay(1));
        Assert.Equal(new[] { reload }, scene.table.cards);
        // Playing a card the opponent no longer holds throws exactly System.Exception.
        Assert.Throws<System.Exception>(() => scene.cm.enemyPlay(reload));
    }

    [Fact]
    public void ResolvingShowsBothCardsForTwoSecondsSkillsFirst()
    {
        Fresh();
        Hearts(5, 5);
        scene.cm.enemyPlay(Give(false, "Shoot"));
        Assert.False(scene.cm.ResolveCardsInTable());
        Assert.Single(scene.table.cards);
        Click(Give(true, "Shield"));
        Assert.True(scene.cm.ResolveCardsInTable());
        // The player's Shield blocks the Shoot, so the player keeps 5 hearts, and both cards go to
        // the discards.
        Assert.Equal(5, pm.currentHearts);
        Assert.Empty(scene.table.cards);
        Assert.Equal(2, scene.discards.cards.Count);
        Assert.True(scene.playerPlayedCard.gameObject.activeSelf);
        Assert.Equal(("Shoot", "Shield"), (scene.enemyPlayedCard.sprite.name, scene.playerPlayedCard.sprite.name));
        Card other = Give(true, "Heal");
        Click(other);
        Assert.Contains(other, scene.playerHand.cards);
        // The display ends after two seconds: it is still on at 1.9 and gone at 2.0.
        MonoBehaviour.RunFrame(1.9f);
        Assert.True(scene.cm.showingResult);
        MonoBehaviour.RunFrame(0.1f);
        Assert.False(scene.enemyPlayedCard.gameObject.activeSelf || scene.cm.showingResult);
        // The player's Shield, from table slot 1, is the opponent's next card.
        Card shield = scene.discards.cards.Single(c => c.cardType.cardType == "Shield");
        scene.discards.RemoveCard(shield);
        // Putting this Shield first in the deck makes Round's Give pick it for the opponent.
        scene.lootDeck.cards.Insert(0, shield);
        Round("Shield", "Heal");
        Assert.All(scene.table.availableCardSlots, Assert.True);
    }

    [Fact]
    public void EachCardActsForItsOwner()
    {
        Fresh();
        Hearts(5, 5);
        Play(true, "Reload");
        Assert.Equal("Shoot", scene.playerHand.cards.Single().cardType.cardType);
        Play(false, "Loot");
        Assert.Equal(2, scene.iaHand.cards.Count);
        Play(true, "Heal");
        Assert.Equal(6, pm.currentHearts);
        Play(false, "Shield");
        Play(false, "DoubleDamage");
        Assert.True(em.shieldActive && em.doubleActive);
        Hearts(5, 5);
        Play(true, "Shoot");
        Assert.Equal(4, HeartsShown());
    }

    [Fact]
    public void ShootDamageTableUsesUpTheDoubleAndTheShield()
    {
        // No Fresh is needed, because Shoot cards are new clones and nothing is taken from the
        // deck.
        foreach (bool player in new[] { true, false })
        {
            // Damage is 1, 2 with the shooter's double, 0 with the target's shield and 1 with
            // both; every flag is spent afterwards.
            foreach ((bool twice, bool shield, int damage) in new[] { (false, false, 1), (true, false, 2), (false, true, 0), (true, true, 1) })
            {
                Hearts(5, 5);
                pm.doubleActive = player && twice;
                em.doubleActive = !player && twice;
                em.shieldActive = player && shield;
                pm.shieldActive = !player && shield;
                Play(player, "Shoot");
                Assert.Equal((player ? 5 : 5 - damage, player ? 5 - damage : 5), (pm.currentHearts, em.currentHearts));
                Assert.False(pm.doubleActive || em.doubleActive || pm.shieldActive || em.shieldActive);
            }
        }
    }

    [Fact]
    public void HealingAddsOneOrTwoWithTheDouble()
    {
        Fresh();
        Hearts(5, 5);
        Play(false, "Heal");
        Assert.Equal(6, HeartsShown());
        em.doubleActive = true;
        // With the double the heal adds 2, from 6 to 8, and the double is used up.
        Play(false, "Heal");
        Assert.Equal(8, em.currentHearts);
        Assert.False(em.doubleActive);
    }

    [Fact]
    public void ShotsCountFromTheStartOfTheirRound()
    {
        Fresh();
        em.ResetEnemy(scene.opponents[0]);
        Hearts(5, 5);
        em.lifeBeforeHeal = pm.lifeBeforeHeal = 0;
        Assert.True(Round("Shoot", "Shoot"));
        Assert.Equal((4, 4), (pm.currentHearts, HeartsShown()));
        Round("Reload", "Shoot");
        Assert.Equal(3, HeartsShown());
        // The opponent's Heal in the same round as the player's Shoot does not offset the shot:
        // the UI shows 3 hearts before and 2 after.
        Round("Heal", "Shoot");
        Assert.Equal(2, HeartsShown());
        Round("Heal", "Reload");
        Round("DoubleDamage", "Shoot");
        Assert.Equal(2, HeartsShown());
    }

    [Fact]
    public void FacingANewOpponentResetsItsSide()
    {
        em.shieldActive = em.doubleActive = true;
        em.ResetEnemy(scene.opponents[1]);
        Assert.Equal(7, HeartsShown());
        Assert.Same(scene.opponents[1].portrait, scene.opponentPortrait.sprite);
        Assert.Same(scene.opponents[1].nameXino, scene.opponentNameXino.sprite);
        Assert.Equal("Mei", scene.opponentName.text);
        Assert.False(em.shieldActive || em.doubleActive);
    }

    [Fact]
    public void ReliefLowersSuspicionByFiftyDownToZero()
    {
        em.suspicionValue = 65;
        em.setSuspicionLevel();
        // Relief takes 50 off, from 65 to 15, which drops to level 0 and a 0.15 fill.
        em.resetSuspicion();
        Assert.Equal((15, 0), (em.suspicionValue, em.suspicionLevel));
        Assert.Equal(0.15f, scene.suspicionFill.fillAmount, 3);
        em.resetSuspicion();
        Assert.Equal(0, em.suspicionValue);
    }

    [Fact]
    public void CleaningFreesEverySlot()
    {
        Fresh();
        Give(true, "Heal");
        Click(Give(true, "Loot"));
        scene.cm.CleanGame();
        // Every slot in the hand and on the table is free after CleanGame, though a card was in
        // each.
        Assert.All(scene.playerHand.availableCardSlots.Concat(scene.table.availableCardSlots), Assert.True);
    }

    [Fact]
    public void PayingTheDebtAddsToTheMoneyText()
    {
        // The result means "1,000" is read as 1000, plus 100000 for one heart.
        Assert.Equal("101000", Money(1, "1,000"));
    }

    [Fact]
    public void DebtBandsCapAndTextThatIsNoNumber()
    {
        // Worked per heart, that is 100000 at 3, 150000 at 5, 200000 at 7 and 250000 at 9, while
        // 12 hearts give only 450000.
        foreach ((int hearts, string money) in new[] { (3, "300000"), (5, "750000"), (7, "1400000"), (9, "2250000"), (12, "450000") })
            Assert.Equal(money, Money(hearts, "0"));
        Assert.Equal("debt", Money(3, "debt"));
    }

    [Fact]
    public void MusicPlaysAndFadesIntoAnotherClip()
    {
        AudioManager audio = AudioManager.Instance;
        AudioSource music = audio.musicSource;
        audio.PlayMusic("mainMenuMusic");
        Assert.False(music.loop);
        audio.PlayMusic("roundMenuMusic");
        Assert.True(music.isPlaying && music.loop);
        MonoBehaviour.RunFrame(0.1f);
        // The fade is expected at half volume 0.15 s in and, ten frames later, to have the new
        // clip at full volume.
        audio.StartCoroutine(audio.DoMusicTransition("tenseRoundMenuMusic"));
        MonoBehaviour.RunFrame(0.15f);
        Assert.Equal(0.5f, music.volume, 3);
        for (int i = 0; i < 10; i++)
            MonoBehaviour.RunFrame(0.1f);
        Assert.Equal(("tenseRoundMenuMusic", 1f), (music.clip.name, music.volume));
        Assert.True(music.isPlaying);

        audio.StartCoroutine(audio.DoMusicTransition("tenseRoundMenuMusic"));
        MonoBehaviour.RunFrame(0.1f);
        Assert.Equal(1f, music.volume);
        audio.StopMusic();
        Assert.False(music.isPlaying);
    }

    [Fact]
    public void ASoundEffectLivesAsLongAsItsClip()
    {
        // Two seconds pass first, so the one-second effects of earlier tests have ended and been
        // destroyed.
        MonoBehaviour.RunFrame(2f);
        AudioManager.Instance.PlaySoundEffect("noSuchSound");
        AudioManager.Instance.PlaySoundEffect("healCardSound");
        AudioSource effect = Object.FindObjectsOfType<AudioSource>().Single(s => s != AudioManager.Instance.musicSource);
        Assert.Equal("healCardSound", effect.clip.name);
        Assert.True(effect.isPlaying);
        // Scene's clips last one second, so the effect's object is still there at 0.9 s and gone
        // at 1.0 s.
        MonoBehaviour.RunFrame(0.9f);
        Assert.False(effect == null);
        MonoBehaviour.RunFrame(0.1f);
        Assert.True(effect == null);
    }
}

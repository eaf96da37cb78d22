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

    // Every card back in the loot deck, all slots free, no result showing.
    static void Fresh()
    {
        MonoBehaviour.RunFrame(2f);
        foreach (CardArea area in new[] { scene.playerHand, scene.table, scene.iaHand, scene.discards })
        {
            foreach (Card card in area.cards.ToList())
            {
                area.RemoveCard(card);
                card.gameObject.SetActive(false);
                scene.lootDeck.PutCardInArea(card);
            }
        }
        scene.cm.CleanGame();
    }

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
        card.gameObject.SendMessage("OnMouseDown");
        card.gameObject.SendMessage("OnMouseUp");
    }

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
        pm.currentHearts = pm.lifeBeforeHeal = player;
        em.currentHearts = em.lifeBeforeHeal = opponent;
        pm.shieldActive = pm.doubleActive = em.shieldActive = em.doubleActive = false;
    }

    static int HeartsShown() => scene.hearts.Count(h => h.sprite == scene.fullHeart);

    [Fact]
    public void TheSceneWakesWithOneOfEachManagerAndLiveCounters()
    {
        Fresh();
        Give(true, "Heal");
        MonoBehaviour.RunFrame(0.1f);
        Assert.Equal(new[] { "1", "0", "0", scene.lootDeck.cards.Count.ToString(), "0" }, scene.counters.Select(c => c.text));

        Assert.True(new GameObject("Copy").AddComponent<AudioManager>().gameObject == null);
        Assert.True(new GameObject("Copy").AddComponent<CardManager>().gameObject == null);
        Assert.True(new GameObject("Copy").AddComponent<EnemyManager>().gameObject == null);
        DebtManager debt = new GameObject("Copy").AddComponent<DebtManager>();
        Assert.True(debt == null);
        Assert.False(debt.gameObject == null);
        Assert.Same(scene.cm, CardManager.instance);
        Assert.Same(em, EnemyManager.instance);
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
        Assert.Equal(5, pm.currentHearts);
        Assert.Empty(scene.table.cards);
        Assert.Equal(2, scene.discards.cards.Count);
        Assert.True(scene.playerPlayedCard.gameObject.activeSelf);
        Assert.Equal(("Shoot", "Shield"), (scene.enemyPlayedCard.sprite.name, scene.playerPlayedCard.sprite.name));
        Card other = Give(true, "Heal");
        Click(other);
        Assert.Contains(other, scene.playerHand.cards);
        MonoBehaviour.RunFrame(1.9f);
        Assert.True(scene.cm.showingResult);
        MonoBehaviour.RunFrame(0.1f);
        Assert.False(scene.enemyPlayedCard.gameObject.activeSelf || scene.cm.showingResult);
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
        Round("Heal", "Shoot");
        Assert.Equal(2, HeartsShown());
        Round("Heal", "Reload");
        Round("DoubleDamage", "Shoot");
        Assert.Equal(2, HeartsShown());
    }
}

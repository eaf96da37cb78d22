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
}

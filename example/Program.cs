// The start: does the host's part. It loads the scene, runs frames, turns typed commands into mouse
// messages and the scripts' public calls, and prints what a player would see.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static class Program
{
    /// <summary>
    /// Seconds per frame. "wait 1" rounds 1 / 0.1 to 10, runs nine frames itself, and the frame
    /// after the command makes ten, one second; "wait 0.1" or less runs none of its own.
    /// </summary>
    const float Frame = 0.1f;
    /// <summary>
    /// Printed for any first word that matches no command; an empty line is skipped before it gets
    /// here.
    /// </summary>
    const string Help = @"commands:
  deal                 deal the opening hands
  click N              press and release card N
  drag N X Y           press card N, move the mouse to X,Y, release
  cheat | cheat shoot  draw a card (or a Shoot) in secret
  enemy ROUND          the opponent plays
  resolve              resolve the table
  opponent N           face opponent 1 or 2
  relief               calm the opponent's suspicion
  clean                free the areas' slots for a new round
  debt HEARTS          pay the debt with that many hearts
  play CLIP | stop | music CLIP   play, stop, or fade to a music clip
  sound NAME           play a sound effect
  wait SECONDS         let time pass
  quit";

    static Scene scene;

    public static void Main()
    {
        scene = new Scene();
        // One frame before the first printout lets the scripts' Start and Update methods run once,
        // after Scene has set every field.
        MonoBehaviour.RunFrame(Frame);
        Show();
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0)
                continue;
            if (words[0] == "quit")
                break;
            // Parse errors and card numbers past the list land here too. SendMessage reaches a
            // script by reflection, which wraps the script's exception, so the inner exception's
            // message is printed when there is one.
            try
            {
                Run(words);
            }
            catch (Exception e)
            {
                // Unity logs an exception in a script and goes on.
                Console.WriteLine("[exception] " + (e.InnerException ?? e).Message);
            }
            // Even a failed command is followed by one frame and a printout, so what is shown is
            // the state after a frame.
            MonoBehaviour.RunFrame(Frame);
            Show();
        }
    }

    static void Run(string[] words)
    {
        // A missing second word gives "", so a numeric command without one fails in int.Parse, and
        // "cheat" alone draws a plain cheat.
        string arg = words.Length > 1 ? words[1] : "";
        AudioManager audio = AudioManager.Instance;
        switch (words[0])
        {
            case "deal": scene.cm.PopulateHand(); break;
            // N counts from 1 in the order Show prints, the hand by slot and then the table, so
            // "click 0" throws.
            case "click": Press(Cards()[int.Parse(arg) - 1]); break;
            case "drag": Drag(Cards()[int.Parse(arg) - 1], new Vector3(float.Parse(words[2]), float.Parse(words[3]), 0f)); break;
            case "cheat": scene.cm.DrawCheat(arg == "shoot"); break;
            case "enemy": Console.WriteLine("MakePlay: " + scene.em.MakePlay(int.Parse(arg))); break;
            case "resolve": Console.WriteLine("ResolveCardsInTable: " + scene.cm.ResolveCardsInTable()); break;
            case "opponent": scene.em.ResetEnemy(scene.opponents[int.Parse(arg) - 1]); break;
            case "relief": scene.em.resetSuspicion(); break;
            case "clean": scene.cm.CleanGame(); break;
            case "debt": DebtManager.Instance.PayDebt(int.Parse(arg)); break;
            case "play": audio.PlayMusic(arg); break;
            case "stop": audio.StopMusic(); break;
            case "music": audio.StartCoroutine(audio.DoMusicTransition(arg)); break;
            case "sound": audio.PlaySoundEffect(arg); break;
            // The last frame is the one that follows every command.
            case "wait": for (int i = 1; i < Math.Round(float.Parse(arg) / Frame); i++) MonoBehaviour.RunFrame(Frame); break;
            default: Console.WriteLine(Help); break;
        }
    }

    // The player's hand in slot order, then the table.
    static List<Card> Cards() => scene.playerHand.cards.OrderBy(c => c.indexInArea).Concat(scene.table.cards).ToList();

    /// <summary>
    /// The mouse is placed on the card before OnMouseDown, so the press happens where the card is;
    /// with release false the card stays held for Drag.
    /// </summary>
    static void Press(Card card, bool release = true)
    {
        Input.mousePosition = card.transform.position;
        card.gameObject.SendMessage("OnMouseDown");
        if (release)
            card.gameObject.SendMessage("OnMouseUp");
    }

    static void Drag(Card card, Vector3 to)
    {
        Press(card, false);
        Vector3 from = Input.mousePosition;
        // Five frames move the mouse a fifth of the way each: a card at (-4, -3) dragged to (0, 0)
        // has step 3 at (-1.6, -1.2), and step 5 is the target.
        for (int i = 1; i <= 5; i++)
        {
            Input.mousePosition = from + (to - from) * (i / 5f);
            // Running a frame per step lets the scripts' Update methods see each mouse position
            // before the card is printed.
            MonoBehaviour.RunFrame(Frame);
            Vector2 size = card.GetComponent<BoxCollider2D>().size;
            Console.WriteLine($"  dragging {card.cardType.cardType} at {At(card)}, collider {size.x} x {size.y}");
        }
        card.gameObject.SendMessage("OnMouseUp");
    }

    static string At(Card card) => $"({card.transform.position.x:0.##}, {card.transform.position.y:0.##})";

    static void Show()
    {
        // The counters come in the order Scene fills them from its field names: hand, opponent's
        // hand, table, loot deck, discards.
        string[] counts = scene.counters.Select(c => c.text).ToArray();
        Console.WriteLine($"== hand {counts[0]} | opponent's hand {counts[1]} | table {counts[2]} | loot deck {counts[3]} | discards {counts[4]}");
        List<Card> cards = Cards();
        for (int i = 0; i < cards.Count; i++)
        {
            string where = scene.table.cards.Contains(cards[i]) ? "table" : "hand ";
            string what = cards[i].ownedByPlayer ? cards[i].cardType.cardType + " at " + At(cards[i]) : "opponent's card, hidden";
            Console.WriteLine($"  {i + 1}. {where} {what}");
        }
        EnemyManager em = scene.em;
        PlayerManager pm = scene.pm;
        // Opponent hearts are counted from the heart images that show the full sprite, so the line
        // shows what the UI shows rather than the EnemyManager's count.
        int hearts = scene.hearts.Count(h => h.sprite == scene.fullHeart);
        Console.WriteLine($"  you: {pm.currentHearts} hearts, shield {pm.shieldActive}, double {pm.doubleActive}");
        Console.WriteLine($"  opponent {scene.opponentName.text} ({scene.opponentPortrait.sprite?.name}): {hearts} hearts, shield {em.shieldActive}, double {em.doubleActive}");
        Console.WriteLine($"  suspicion {em.suspicionValue}, level {em.suspicionLevel}, bar {scene.suspicionFill.fillAmount:0.00}; money {MenuManager.Instance.moneyText.text}");
        if (scene.playerPlayedCard.gameObject.activeSelf)
            Console.WriteLine($"  revealed: opponent's {scene.enemyPlayedCard.sprite.name}, your {scene.playerPlayedCard.sprite.name}");
        if (scene.gameOverMenu.activeSelf)
            Console.WriteLine("  GAME OVER");
        AudioSource music = AudioManager.Instance.musicSource;
        // Effects are the active sources, other than the music, that are still playing; a
        // non-looping source stops counting once its clip's length has passed.
        IEnumerable<string> sounds = UnityEngine.Object.FindObjectsOfType<AudioSource>().Where(s => s != music && s.isPlaying).Select(s => s.clip.name);
        Console.WriteLine($"  music {music.clip.name}, volume {music.volume:0.00}, {(music.isPlaying ? "playing" : "stopped")}; sounds: {string.Join(", ", sounds)}");
    }
}

/*
 * Holds the cards of one table area. When maxCards is positive it also keeps one bool per slot,
 * marking which positions are free. A maxCards of -1 makes an unbounded pile with no slots.
 * PutCardInArea records each card's slot in card.indexInArea, and RemoveCard frees that same slot.
 * Reset frees every slot but leaves the cards list as it is.
 */
using System.Collections.Generic;
using UnityEngine;

public class CardArea : MonoBehaviour
{
    /// <summary>
    /// Start builds slot flags only for positive values, so 0 keeps whatever array was serialized.
    /// </summary>
    [SerializeField] public int maxCards = -1; 
    [SerializeField] private Transform[] evenCardSlots;
    [SerializeField] private Transform[] oddCardSlots;
    [SerializeField] public bool[] availableCardSlots;

    [SerializeField] public List<Card> cards;

    void Start()
    {
        if (maxCards > 0)
        {
            availableCardSlots = new bool[maxCards];
        
            for (int i = 0; i < maxCards; i++)
            {
                availableCardSlots[i] = true;
            }
        }
    }


    /**
     * If card is player's card, set a card in the first available slot.
     * Else, just set slot zero (it's the IA's card).
     *
     * Returns true if destination has available space, false if no space
     */
    public bool PutCardInArea(Card card)
    {
        // Unbounded piles skip slot bookkeeping and positioning, and they accept the same card
        // twice.
        if (maxCards == -1)
        {
            cards.Add(card);
            return true;
        }
        
        // Non-player cards always take slot 0 and are neither moved nor activated. Capacity here
        // is checked by list count, so maxCards 2 accepts two enemy cards that both record index
        // 0.
        if (!card.ownedByPlayer)
        {
            if (cards.Count >= maxCards)
                return false;
            cards.Add(card);
            card.indexInArea = 0;
            availableCardSlots[0] = false;
            return true;
        }
        for (int i = 0; i < availableCardSlots.Length; i++)
        {
            if (availableCardSlots[i])
            {
                card.gameObject.SetActive(true);
                card.indexInArea = i;
                // The position comes from evenCardSlots at the slot index, so that array needs at
                // least maxCards entries.
                card.transform.position = evenCardSlots[i].position;
                cards.Add(card);
                availableCardSlots[i] = false;
                return true;
            }
        }

        return false;
    }

    public bool RemoveCard(Card card)
    {
        for (int i = 0; i < cards.Count; i++)
        {
            if(cards[i] == card)
            {
                // The slot freed is the one recorded when the card was added.
                cards.Remove(card);
                if (maxCards > 0)
                {
                    availableCardSlots[card.indexInArea] = true;
                }
                
                return true;
            }
        }

        return false;
    }

    public void Reset()
    {
        if (maxCards > 0)
        {
            // The cards list is not cleared.
            availableCardSlots = new bool[maxCards];
        
            for (int i = 0; i < maxCards; i++)
            {
                availableCardSlots[i] = true;
            }
        }
    }
}

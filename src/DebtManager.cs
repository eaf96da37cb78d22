/*
 * Adds a bet's payout to the number shown in MenuManager's money text. The base amount is the bet,
 * capped at maxHeartsToBet, times heartValue. It is then multiplied by a tier chosen from the
 * uncapped bet.
 */
using UnityEngine;

public class DebtManager : MonoBehaviour
{
    public static DebtManager Instance { get; private set; }

    [SerializeField] private int maxHeartsToBet = 9; 
    [SerializeField] private int heartValue = 50000; 

    private void Awake()
    {
        if (Instance != null && Instance != this)
        {
            Destroy(this); 
        }
        else
        {
            Instance = this;
        }
    }

    public void PayDebt(int numberOfHeartsBet)
    {
        int debtAmount = calculateDebt(numberOfHeartsBet);
        int currentAmount;
    
        // Commas are stripped before parsing and are not written back. Any other unparsable text
        // leaves the money unchanged and only logs.
        if (int.TryParse(MenuManager.Instance.moneyText.text.Replace(",", ""), out currentAmount))
        {
            // With the default values, a bet of 4 adds 4 × 50000 × 3 = 600000.
            currentAmount += debtAmount * calculateMultiplier(numberOfHeartsBet);
            MenuManager.Instance.moneyText.text = currentAmount.ToString();
        }
        else
        {
            Debug.Log("Money Text parsing to int failed");
        }
    }
    
    private int calculateDebt(int numberOfHeartsBet)
    {
        if (numberOfHeartsBet > maxHeartsToBet) numberOfHeartsBet = maxHeartsToBet;
        return numberOfHeartsBet * heartValue;
    }

    private int calculateMultiplier(int numberOfHeartsBet)
    {
        int multiplier = 1;
        // The tiers are: up to 3 gives ×2, 4–5 gives ×3, 6–7 gives ×4, 8–9 gives ×5, and above 9
        // gives ×1. Zero or negative bets fall in the first tier.
        if (numberOfHeartsBet <= 3) multiplier = 2;
        if (numberOfHeartsBet > 3 && numberOfHeartsBet <= 5) multiplier = 3;
        if (numberOfHeartsBet > 5 && numberOfHeartsBet <= 7) multiplier = 4;
        if (numberOfHeartsBet > 7 && numberOfHeartsBet <= 9) multiplier = 5;
        return multiplier;
    }
}

/*
 * Keeps the first MenuManager as Instance, and a later one destroys only its own component.
 * Showing the game-over menu activates its object and plays the gameLostSound effect.
 */
using TMPro;
using UnityEngine;

public class MenuManager : MonoBehaviour
{
    public static MenuManager Instance { get; private set; }

    public TMP_Text moneyText;
    [SerializeField] private GameObject gameOverMenu;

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

    public void ActivateGameOverMenu()
    {
        gameOverMenu.SetActive(true);
        AudioManager.Instance.PlaySoundEffect("gameLostSound");
    }
}

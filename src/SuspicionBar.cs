/*
 * Shows a value out of 100 as the image's fill, so 25 gives 0.25.
 */
using UnityEngine;
using UnityEngine.UI;

public class SuspicionBar : MonoBehaviour
{
    [SerializeField] private Image fill;

    public void SetValue(int value)
    {
        fill.fillAmount = value / 100f;
    }
}

/*
 * Shows a home's ownership progress as a UI image fill and tints that image with a player's
 * colour.
 */
using UnityEngine;
using UnityEngine.UI;

public class HomeOwnershipMeter : MonoBehaviour
{
    [SerializeField] private Image fillBarImage;

    public void ChangeMeterColorOnOwnership(Color color)
    {
        fillBarImage.color = color;
    }

    public void AdjustFillMeter(float fill)
    {
        fillBarImage.fillAmount = fill;
    }
}

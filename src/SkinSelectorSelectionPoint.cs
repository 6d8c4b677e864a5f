/*
 * Swaps the image between a selected and an unselected sprite to mark one skin dot as current.
 */
using UnityEngine;
using UnityEngine.UI;

public class SkinSelectorSelectionPoint : MonoBehaviour
{
    [SerializeField] Sprite selectedSprite;
    [SerializeField] Sprite unselectedSprite;
    [SerializeField] Image image;

    public void Select()
    {
        image.sprite = selectedSprite;
    }

    public void Unselect()
    {

        image.sprite = unselectedSprite;
    }
}

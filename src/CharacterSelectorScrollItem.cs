/*
 * Forwards drag events from a character card to its ScrollRect so the list scrolls through the
 * card, halts any automatic move of the list when a drag begins, and turns a click into a
 * character selection only when no drag is under way. scrollRect must be assigned before Start
 * runs.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class CharacterSelectorScrollItem : MonoBehaviour,IPointerClickHandler, IDragHandler, IEndDragHandler, IBeginDragHandler
{
    internal ScrollRect scrollRect;
    internal bool isMoving = false;
    MoveScrollViewToItem moveScrollViewToItemScript;

    void Start()
    {
        moveScrollViewToItemScript = scrollRect.GetComponent<MoveScrollViewToItem>();
    }
    public void OnBeginDrag(PointerEventData eventData) 
    {

        scrollRect.OnBeginDrag(eventData);
        moveScrollViewToItemScript.StopMoving();
    }

    public void OnDrag(PointerEventData eventData)
    {

        scrollRect.OnDrag(eventData);
        isMoving = true;
    }

    public void OnEndDrag(PointerEventData eventData)
    {

        scrollRect.OnEndDrag(eventData);
        isMoving = false;

    }
    public void OnPointerClick(PointerEventData eventData)
    {
        if (!isMoving)
        {
            GetComponent<CharacterOption>().OnSelectCharacter();
        }
    }
}

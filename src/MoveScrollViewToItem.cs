/*
 * Scrolls a ScrollRect's content so a chosen item lines up with this object, and scales items by
 * their distance from a focus point. Init resets the content and, one frame later, MoveToItem
 * selects the item, stores it as the target and computes the content position to aim for. Update
 * then eases the content toward that position until it is within distanceThreshold. Each frame it
 * also scales children of items by their nearness to focusPos, and deselects and shrinks every
 * other child of content.
 */
using System.Collections;
using System.Collections.Generic;
using Unity.Mathematics;
using UnityEngine;
using UnityEngine.UI;

public class MoveScrollViewToItem : MonoBehaviour
{
    [SerializeField] float speed = 50f;
    [SerializeField] float focusSpeed = 50f;
    [SerializeField] float distanceFactor = 4f;
    [SerializeField] float scaleSize = 1.5f;
    [SerializeField] RectTransform content;
    [SerializeField] float offset;
    [SerializeField] ScrollDirection directon;
    [SerializeField] Vector3 defaultScale;
    [SerializeField] float distanceThreshold;
    RectTransform targetRect;
    GameObject targetObject;
    Vector2 targetPosition;
    bool isMoving;
    bool isFocusing;
    float _nearestItem = 100;
    ScrollRect scrollView;
    [SerializeField] Transform items;
    [SerializeField] Transform focusPos;
    internal void Init(GameObject target)
    {
        scrollView = GetComponent<ScrollRect>();
        isMoving = false;
        isFocusing = false;
        // Cleared so that MoveToItem scrolls to the target even when it is the stored one.
        targetObject = null;
        // The content goes back to its origin before the deferred MoveToItem measures positions.
        content.anchoredPosition = Vector2.zero;
        StartCoroutine(MoveToItemWaitForOneFrame(target));
    }
    internal void StopMoving()
    {
        isMoving = false;
    }
    IEnumerator MoveToItemWaitForOneFrame(GameObject target)
    {
        // Waits a single frame, so the selection and measuring in MoveToItem happen on the next
        // frame.
        yield return null;
        MoveToItem(target);
    }
    public void MoveToItem(GameObject target)
    {
        if (target == null)
        {
            isMoving = false;
            return;
        }
        // Choosing the item already targeted only stops the scroll; it is not selected again.
        if (targetObject != null && targetObject.GetInstanceID() == target.GetInstanceID())
        {
            isMoving = false;
            return;
        }
        // The target must carry a CharacterOption. It is selected here and, as the stored target,
        // is skipped by the per-frame deselect loop.
        target.GetComponent<CharacterOption>().Select();
        scrollView.StopMovement();
        isMoving = true;
        isFocusing = true;
        targetObject = target;
        targetRect = target.GetComponent<RectTransform>();
        // Both positions are taken in this object's local space, and their difference is how far
        // the content must shift to bring the target to the content's origin. Example: content at
        // x 0 and target at x 300 give x -300, plus offset.
        targetPosition = (Vector2)transform.InverseTransformPoint(content.position)
                     - (Vector2)transform.InverseTransformPoint(targetRect.position);
        // Only the scroll axis changes; the other axis keeps the content's current anchored value.
        if (ScrollDirection.Vertical == directon)
        {
            targetPosition = new Vector2(content.anchoredPosition.x, targetPosition.y + offset);
        }
        else
        {
            targetPosition = new Vector2(targetPosition.x + offset, content.anchoredPosition.y);
        }
    }

    void Update()
    {

        ResetAllSizesExceptSelected();

        if (isMoving)
        {
            // Lerp clamps its factor to 1, so with speed 50 any frame of 0.02 s or longer jumps
            // straight to the target. A 60 fps frame (factor about 0.83) closes that share of the
            // gap.
            content.anchoredPosition = Vector2.Lerp(content.anchoredPosition, targetPosition, Time.deltaTime * speed);
        }
        for (int i = 0; i < items.childCount; i++)
        {
            // Children of items within distanceFactor of focusPos grow by their distance and the
            // rest shrink by it. The clamp below keeps every scale between defaultScale and 1.8.
            float currentDistance = math.distance(focusPos.position, items.GetChild(i).position);
            if (currentDistance < distanceFactor)
            {
                items.GetChild(i).localScale = Vector3.Lerp(items.GetChild(i).localScale, items.GetChild(i).localScale += Vector3.one * currentDistance, Time.deltaTime * focusSpeed);
            }
            else
            {
                items.GetChild(i).localScale = Vector3.Lerp(items.GetChild(i).localScale, items.GetChild(i).localScale + -(Vector3.one * currentDistance), Time.deltaTime * focusSpeed);
            }
            items.GetChild(i).localScale = new Vector3(Mathf.Clamp(items.GetChild(i).localScale.x, defaultScale.x, 1.8f), Mathf.Clamp(items.GetChild(i).localScale.y, defaultScale.y, 1.8f), Mathf.Clamp(items.GetChild(i).localScale.y, defaultScale.y, 1.8f));
        }
        // Movement ends once the content is within distanceThreshold of the target position; with
        // a zero threshold, only an exact arrival ends it.
        if (Vector2.Distance(content.anchoredPosition, targetPosition) <= distanceThreshold)
        {
            isMoving = false;
        }
    }

    private void Focus(GameObject targetObject)
    {

        if (isFocusing)
        {
            targetObject.transform.localScale = Vector3.Lerp(targetObject.transform.localScale, scaleSize * defaultScale, Time.deltaTime * focusSpeed);
            if (targetObject.transform.localScale == scaleSize * defaultScale)
            {
                isFocusing = false;
            }
        }
    }

    /// <summary>
    /// Runs every frame: each content child other than the target is deselected and eased back to
    /// defaultScale, so every child needs a CharacterOption.
    /// </summary>
    private void ResetAllSizesExceptSelected()
    {
        for (int i = 0; i < content.childCount; i++)
        {
            Transform item = content.GetChild(i);
            if (item.gameObject != targetObject)
            {
                item.GetComponent<CharacterOption>().Deselect();
                item.localScale = Vector3.Lerp(item.localScale, defaultScale, Time.deltaTime * focusSpeed);
            }
        }
    }

    public enum ScrollDirection
    {
        Vertical, Horizontal
    }
}

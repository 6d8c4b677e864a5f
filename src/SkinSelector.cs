/*
 * Steps an index through a fixed number of skins with left and right buttons, showing one dot per
 * skin and the index as text. OnChanged is raised with the index after each button step. Set
 * rebuilds the dots and resets to 0; SetIndex moves the index without raising OnChanged.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class SkinSelector : MonoBehaviour
{
    public delegate void OnChangedEventHandler(int index);
    public event OnChangedEventHandler OnChanged;

    public int maxLength = 5;

    [SerializeField] private TMP_Text skinIndexIndicator;
    [SerializeField] private Button shiftLeftButton;
    [SerializeField] private Button shiftRightButton;

    [SerializeField] private GameObject selectionPointReference;
    [SerializeField] private Transform selectionPointParent;

    private int index = 0;
    private List<GameObject> selectionPoints;
    /// <summary>
    /// Replaces previous dots with maxLength new ones. SetSiblingIndex(i+1) keeps them after the
    /// parent's first child; for example, three skins land at sibling positions 1, 2 and 3.
    /// </summary>
    public void Set(int maxLength)
    {

        this.maxLength = maxLength;
        index = 0;

        if (selectionPoints != null)
        {
            for (int i = 0; i < selectionPoints.Count; i++)
            {
                Destroy(selectionPoints[i]);
            }
        }
        selectionPoints = new List<GameObject>();

        for (int i = 0; i < maxLength; i++)
        {

            var clone = Instantiate(selectionPointReference, selectionPointParent);
            clone.transform.SetSiblingIndex(i+1);
            selectionPoints.Add(clone);
        }


        CheckState(0);
        CheckSelectionPoints();
    }

    private void CheckSelectionPoints()
    {
        if (this.selectionPoints == null)
        {
            return;
        }
        for (int i = 0; i < selectionPoints.Count; i++)
        {
            var clone = selectionPoints[i].GetComponent<SkinSelectorSelectionPoint>();
            if (i == index)
            {
                clone.Select();
            }

            else
            {
                clone.Unselect();
            }
        }
    }
    public void OnShiftLeft()
    {
        index--;
        CheckState(index);
        CheckSelectionPoints();
        OnChanged?.Invoke(index);
    }

    /// <summary>
    /// The index is stepped before CheckState clamps it, so OnChanged gets the clamped value: with
    /// 3 skins at index 2, a right step yields 3, which is clamped back to 2.
    /// </summary>
    public void OnShiftRight()
    {

        index++;
        CheckState(index);
        CheckSelectionPoints();
        OnChanged?.Invoke(index);
    }

    /// <summary>
    /// Clamps index to 0..maxLength-1 by writing the field, disables the left button at 0 and the
    /// right button at the last index, then shows the index as text.
    /// </summary>
    private void CheckState(int currentIndex)
    {
        if (currentIndex <= 0)
        {
            index = 0;
            shiftLeftButton.interactable = false;
            shiftRightButton.interactable = true;
        }
        else
        {
            if (currentIndex >= maxLength - 1)
            {
                index = maxLength - 1;
                shiftLeftButton.interactable = true;
                shiftRightButton.interactable = false;
            }
            else
            {
                shiftRightButton.interactable = true;
                shiftLeftButton.interactable = true;
            }
        }

        skinIndexIndicator.text = index.ToString();
    }

    public void SetIndex(int newIndex)
    {

        index = newIndex;
        CheckState(index);
        CheckSelectionPoints();
        skinIndexIndicator.text = index.ToString();
    }
}

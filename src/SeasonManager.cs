/*
 * Holds the current map, and SetMap runs the given action, skipping a null one.
 */
using System;
using UnityEngine;
using DG.Tweening;
public class SeasonManager : MonoBehaviour
{
    public delegate void OnMapChange(Action act);

    public Maps currentMap;
    

    private void OnEnable()
    {
    }

    public void SetMap(Action act)
    {
        act?.Invoke();
    }

}

/*
 * Builds and animates a horizontal trophy road inside a scroll view. Open sizes the scroll content
 * and the progress bar from totalLength scaled by sizeMultiplier, and reads the saved trophy
 * count. It then destroys the previously spawned arena markers and spawns one per arena, sorted by
 * minimum trophy. Finally it animates the bar from 0 toward the trophy count while scrolling the
 * view along with it. Trophy values become horizontal positions by multiplying by sizeMultiplier,
 * so the arenas and the bar share one scale. Only the first Awake sets the static instance.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class TrophyRoadManager : MonoBehaviour
{
    [Header("Prefabs")] [SerializeField] private TrophyRoadArena trophyRoadArena;
    
    [SerializeField] private CharactersScriptableObject charactersData;
    [SerializeField] private ChestsScriptableObject chestsData;

    [Header("Config")] [SerializeField] [Space]
    private float sizeMultiplier = 2;

    [SerializeField] private float itemOffsetY = -155;


    [SerializeField] private Vector2 firstArenaOffset = new Vector2(-20, 0);
    [SerializeField] private Vector2 arenaOffset = new Vector2(500, 0);

    [SerializeField] private float totalLength = 8000;


    [SerializeField] private float animationSpeed = 20;

    [Space] [Header("References")] [SerializeField]
    private ScrollRect scroll;

    [SerializeField] private Slider progressBar;
    [SerializeField] private Slider hightTrophyProgressBar;
    [SerializeField] private TMP_Text progressText;
    [SerializeField] private ArenaInfoPanel arenaInfoPanel;
    /// <summary>
    /// Set only by the first Awake; a later manager does not replace it.
    /// </summary>
    internal static TrophyRoadManager instance;
    private float lastPos;

    private List<GameObject> arenas;

    private float targetValue;

    private bool animate;
    
    private int trophies;
    /// <summary>
    /// Top of the range of the arena with the largest index; Open computes it and stores it here.
    /// </summary>
    private int maxTrophy;
    private void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
    }

    public void Open()
    {
        TouchDeactivatorPanel.instance.Deactivate();
        //set trophy road length
        scroll.content.GetComponent<RectTransform>()
            .SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, totalLength * sizeMultiplier + 1000);
        progressBar.GetComponent<RectTransform>()
            .SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, totalLength * sizeMultiplier);
        // The bar's value is counted in trophies (0..totalLength) while its width is
        // totalLength*sizeMultiplier, so with the defaults 8000 trophies span 16000 units; the
        // content is 1000 wider than the bar.
        progressBar.maxValue = totalLength;
        
        trophies = GameManager.instance.playerPrefsManager.GetIntData(PlayerPrefsKeys.Trophy);
        // The last arena is the one with the largest index, not the largest minimumTrophy; for
        // example, index 5 with minimumTrophy 2000 and trophyRange 400 gives maxTrophy 2400.
        int maxArenaIndex = GameManager.instance.allArenasData.arenas.Max(c => c.index);
        TrophyRoadArenaScriptableObject maxArena = GameManager.instance.allArenasData.arenas.FirstOrDefault(c => c.index == maxArenaIndex);
        maxTrophy= maxArena.minimumTrophy + maxArena.trophyRange;

        //remove old arenas
        RemoveOldArenas();

        //add new trophy road
        GenerateTrophyRoad();

        //animate
        progressBar.value = 0;
        // Reset to 0 first so the count-up always starts from the beginning of the road.
        progressText.text = progressBar.value.ToString();
        MoveToTrophyPosition(0);
        // With 0 trophies nothing animates and the view stays at the start.
        if (trophies > 0)
        {
            // The coroutine and Update both drive the bar while animate is true; the coroutine
            // adds 1 per frame, never past the target, and Update moves toward the same target.
            StartCoroutine(SetProgressBarValue(trophies));
            animate = true;
        }
    }

    /// <summary>
    /// Counts the bar up one trophy per frame and updates the label and scroll position at each
    /// step; for example, 300 trophies takes 300 frames. The loop also stops at the bar's maxValue,
    /// so a count above totalLength ends there, and the label then shows the full count.
    /// </summary>
    private IEnumerator SetProgressBarValue(int trophies)
    {
        do
        {
            progressBar.value = Mathf.Min(progressBar.value + 1, trophies);
            // The "#" format prints nothing for 0, but by this point at least 1 has been added.
            progressText.text = progressBar.value.ToString("#");
            MoveToTrophyPosition((int)progressBar.value);
            yield return null;
        } while (progressBar.value != trophies && progressBar.value < progressBar.maxValue);

        progressText.text = trophies.ToString();
    }

    /// <summary>
    /// Moves the bar toward trophies at animationSpeed per second; with the default 20 and a 0.05 s
    /// frame it advances 1 unit. The animation stops once the value reaches the target.
    /// </summary>
    private void Update()
    {
        if (animate)
        {
            progressBar.value = Mathf.MoveTowards(progressBar.value, trophies, Time.deltaTime *
                animationSpeed);

            if (progressBar.value >= trophies)
            {
                animate = false;
            }
        }
    }

    /// <summary>
    /// The scroll fraction is trophies divided by totalLength, clamped to 0..1; for example, 2000
    /// of 8000 scrolls a quarter of the way.
    /// </summary>
    private void MoveToTrophyPosition(int trophies)
    {
        scroll.horizontalNormalizedPosition = Mathf.Clamp(trophies / totalLength, 0, 1);
    }

    /// <summary>
    /// Creates the list on first use; later calls destroy the previously spawned arena objects.
    /// </summary>
    private void RemoveOldArenas()
    {
        if (arenas == null)
        {
            arenas = new List<GameObject>();
        }
        else
        {
            arenas.ForEach(c=>Destroy(c));
        }
    }

    /// <summary>
    /// Spawns one arena marker under the scroll content and places it at x = minimumTrophy *
    /// sizeMultiplier, shifted by arenaOffset. The first arena ignores its trophy value and sits at
    /// firstArenaOffset. For example, minimumTrophy 400 with the defaults gives x = 800 + 500 =
    /// 1300 and y = 0.
    /// </summary>
    private Transform AddArena(TrophyRoadArenaScriptableObject arena, int number = 1)
    {
        TrophyRoadArena trophyRoadArena = Instantiate(this.trophyRoadArena, scroll.content);
        trophyRoadArena.Set(arena.arenaName,$"Arena {number}", arena.icon, arena, sizeMultiplier, arenaInfoPanel);
        //set item rect
        RectTransform rectTransform = trophyRoadArena.transform as RectTransform;
        Vector2 pos = rectTransform.anchoredPosition;
        pos.x = arena.minimumTrophy * sizeMultiplier;
        pos.y = 0;
        if (number != 1)
        {
            pos += arenaOffset;
        }
        else
        {
            pos = firstArenaOffset;
        }

        rectTransform.anchoredPosition = pos;
        // Taking the bar's sibling index pushes the bar one place later in draw order, so the
        // arena markers are drawn beneath it.
        trophyRoadArena.transform.SetSiblingIndex(progressBar.transform.GetSiblingIndex());
        return rectTransform.transform;
    }

    /// <summary>
    /// Numbers arenas from 1 in order of minimumTrophy, so the lowest one gets the first-arena
    /// placement and the "Arena 1" label.
    /// </summary>
    public void GenerateTrophyRoad()
    {
        int index = 1;
        foreach (var arena in GameManager.instance.allArenasData.arenas.OrderBy(c => c.minimumTrophy).ToArray())
        {
            Transform instantiated = AddArena( arena, index);
            arenas.Add(instantiated.gameObject);
            index++;
        }
    }
}

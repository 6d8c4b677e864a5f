/*
 * Shows progress through the current arena as a slider fraction: (trophies - minimumTrophy) /
 * trophyRange. For example, 450 trophies in an arena starting at 400 with range 200 gives 0.25.
 * OnEnable only caches the values, while Init also draws the slider.
 */
using UnityEngine;
using UnityEngine.UI;

public class TrophySliderUiController : MonoBehaviour
{
    [SerializeField] private Slider slider;
    
    private int _lastTrophy;
    private TrophyRoadArenaScriptableObject _currentArena;

    private void OnEnable()
    {
        _currentArena = GameManager.instance.playerPrefsManager.GetCurrentArena();
        _lastTrophy = GameManager.instance.playerPrefsManager.GetIntData(PlayerPrefsKeys.Trophy);
    }

    public void Init()
    {
        _currentArena = GameManager.instance.playerPrefsManager.GetCurrentArena();
        _lastTrophy = GameManager.instance.playerPrefsManager.GetIntData(PlayerPrefsKeys.Trophy);
        slider.value = ((float)_lastTrophy - _currentArena.minimumTrophy) / _currentArena.trophyRange; 
    }

    /// <summary>
    /// Adds to the cached count without saving it, and a negative amount moves the bar back; the
    /// arena cached earlier is kept even if the new count leaves its range.
    /// </summary>
    public void Increase(int amount)
    {
        _lastTrophy += amount;
        slider.value = ((float)_lastTrophy - _currentArena.minimumTrophy) / _currentArena.trophyRange; 
    }
}

/*
 * Holds TextMeshPro references for the player's and opponent's lives display, plus a private
 * HealthController field.
 */
using UnityEngine;
using TMPro;

public class HealthManager : MonoBehaviour
{
    public TextMeshProUGUI playerLivesText;
    public TextMeshProUGUI opponentLivesText;

    private HealthController _healthController;
    public void OnEnable()
    {
    }
    public void SubmitNewLives()
    {
    }
}

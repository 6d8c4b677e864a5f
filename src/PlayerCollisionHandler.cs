/*
 * Handles a player's death on trigger contact with a configured layer: it logs the death, reports
 * the player object to GamePlayersDataManager and starts a four-second window during which further
 * hits are ignored.
 */
using System;
using System.Collections;
using UnityEngine;

public class PlayerCollisionHandler : MonoBehaviour
{

    /// <summary>
    /// A layer index compared with gameObject.layer, not a mask.
    /// </summary>
    [SerializeField] int ColliderLayer;

    private bool onReborn;


    void OnTriggerEnter2D(Collider2D col)
    {
        if (col.gameObject.layer == ColliderLayer && !onReborn)
        {
            Debug.Log($"player {gameObject.name} died @ {DateTime.UtcNow}");
            GamePlayersDataManager.Singleton.SetPlayersHealth(gameObject);
            StartCoroutine(Reborn());
        }
    }

    IEnumerator Reborn()
    {
        onReborn= true;
        yield return new WaitForSeconds(4);
        onReborn = false;
    }
}

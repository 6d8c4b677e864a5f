/*
 * At Start it switches off 2D collisions between the collider and reborn layers, between players,
 * and between the player and reborn layers, using layer indices set in the Inspector.
 */
using UnityEngine;

public class GamePhysicsManager : MonoBehaviour
{
    [SerializeField] private int ColliderLayer;
    [SerializeField] private int PlayerLayer;
    [SerializeField] private int RebornLayer;


    private void Start()
    {
        Physics2D.IgnoreLayerCollision(ColliderLayer, RebornLayer, true);
        Physics2D.IgnoreLayerCollision(PlayerLayer, PlayerLayer, true);
        Physics2D.IgnoreLayerCollision(PlayerLayer, RebornLayer, true);
    }

}

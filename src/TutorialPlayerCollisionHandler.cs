/*
 * Handles hits on the tutorial player: entering a trigger on ColliderLayer costs one life, moves
 * the player back to a fixed local position, and blinks the renderer while collisions between the
 * two layers are ignored. The onReborn flag stops a second hit during that window from starting
 * another respawn.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TutorialPlayerCollisionHandler : MonoBehaviour
{
    [Header("Collision Layers")] [SerializeField]
    private int PlayerLayer;

    [SerializeField] private int ColliderLayer;
    private Collider2D collider;
    private Renderer renderer;
    private Rigidbody2D _rigidbody2D;
    private bool onReborn;


    private void Awake()
    {
        renderer = GetComponent<Renderer>();
        collider = GetComponent<Collider2D>();
        _rigidbody2D = GetComponent<Rigidbody2D>();
    }

    private void OnTriggerEnter2D(Collider2D col)
    {
        if (col.gameObject.layer == ColliderLayer && !onReborn)
            StartCoroutine(Reborn());
    }


    private IEnumerator Reborn()
    {
        onReborn = true;
        SetIgnoreCollision(true);
        TutorialHealthManager.instance.UpdateLives();
        transform.localPosition = new Vector3(0, -8.28f, transform.localPosition.z);
        // Eight renderer toggles with waits alternating 0.2 and 0.3 seconds take 2 seconds in
        // total and leave the renderer in the state it started in.
        for (int i = 0; i < 8; i++)
        {
            renderer.enabled = !renderer.enabled;
            yield return new WaitForSeconds(i % 2 == 0 ? 0.2f : 0.3f);
        }
        SetIgnoreCollision(false);
        onReborn = false;
    }

    private void SetIgnoreCollision(bool ignore)
    {
        // Physics2D.IgnoreLayerCollision is global, so it affects every object on these two
        // layers, not only this player.
        Physics2D.IgnoreLayerCollision(PlayerLayer, ColliderLayer, ignore);
    }
}

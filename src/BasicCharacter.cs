/*
 * A character subclass that wires up its two collide sensors and applies hits over the network. A
 * hit is applied at once by the AI or by the owning client. Any other client asks the server,
 * which applies the hit and relays it to every client except the owner. Applying a hit sets the
 * moving flag and adds velocity scaled by Resistance; on the server it also schedules the stun's
 * end.
 */
using System.Collections;
using Unity.Netcode;
using UnityEngine;

public class BasicCharacter : Character
{
    protected override void Start()
    {
        base.Start();
  
        CollideSensor[] collideSensors = GetComponentsInChildren<CollideSensor>();
        // The first sensor found among the children becomes the ground sensor and the second the
        // side sensor, so child order matters.
        groundCollideSensor = collideSensors[0];
        sideCollideSensor = collideSensors[1];
        // The character's values (speed, resistance, gravity, weapon) and skin reach the body.
        InitCharacter();
    }

    public override void Hit(Vector2 force, bool groundImpact = false)
    {
        base.Hit(force);
        
        if (isAI || IsOwner)
        {
            HitAction(force);
            return;
        }
        
        SubmitHitRequestServerRpc(force);
    }

    [ServerRpc(RequireOwnership = false)]
    void SubmitHitRequestServerRpc(Vector2 force, ServerRpcParams rpcParams = default)
    {
        HitAction(force);
        SubmitHitRequestClientRpc(force);
    }

    [ClientRpc]
    void SubmitHitRequestClientRpc(Vector2 force, ClientRpcParams rpcParams = default)
    {
        // The owning client skips the relayed hit.
        if (IsOwner) return;
        HitAction(force);
    }
    
    void HitAction(Vector2 force)
    {  
        movement.IsMoving = true;
        
        if (IsServer)
        {
            StartCoroutine(EndStun(0.5f));
        }

        // Resistance works as a percentage: a force of (10, 5) with Resistance 50 adds (5, 2.5) to
        // the velocity.
        rigidBody2d.velocity += new Vector2(force.x * Resistance / 100, force.y * Resistance / 100);
    }
    
    public void StartFreez()
    {
        if (Stun) return;
        Stun = true;
        StartCoroutine(EndStun(5));
    }

    private IEnumerator EndStun(float timer)
    {
        yield return new WaitForSeconds(timer);
        EndStunAction();
    }

    private void EndStunAction()
    {
        Stun = false;
        
        Vector3 position = transform.position;
        
        // Player characters publish the position where the stun ended through the network player's
        // stopPosition variable; AI characters skip this.
        if (!isAI)
            networkPlayer.stopPosition.Value = new Vector3(position.x, position.y, position.z);

    }
}

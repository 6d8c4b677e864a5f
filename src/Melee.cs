/*
 * A melee weapon that, on each TimeToAttack, sizes and places a hit box by attack type and finds
 * IAttackable colliders in it other than the carrier. It knocks back Ball-tagged ones with a force
 * chosen by attack type, airborne state and facing.
 */
using GeneralTools.Randomize;
using UnityEngine;

public class Melee : Weapon
{
    [SerializeField] private Transform hitPos;

    public override void TimeToAttack()
    {
        // BasicAttack uses a low, wide box (5 by 3.5 at height 0.8); curve and charge attacks use
        // a taller, narrower box placed higher.
        if (currentAttackType == AttackType.BasicAttack)
        {
            hitPos.localPosition = new Vector3(0.22f, 0.8f);
            Range = new Vector2(5, 3.5f);
        }
        else 
        { 
            hitPos.localPosition = new Vector3(0.22f, 1.8f);
            Range = new Vector2(3.5f, 5);
        }
        
        var list = Physics2D.OverlapBoxAll(hitPos.position, new Vector2(Range.x, Range.y), 0.1f);
        if (list.Length != 0)
        {
            foreach (var col in list)
            {
                var target = col?.GetComponent<IAttackable>();
                if (target != null)
                {
                    if (col.transform == transform.parent) continue;
                    AudioController.instance.PlaySfx(shootSfx);

                    var thisForce = Vector2.zero;
                    // Zeroing collideDuration makes Weapon.HitTimer stop after this one call.
                    collideDuration = 0;

                    if (currentAttackType == AttackType.CurveAttack)
                    {
                        thisForce = CurveForce;
                        // An airborne curve attack flips the vertical force. For example,
                        // CurveForce (4, 6) facing left off the ground becomes a hit of (-4, -6).
                        thisForce.y = carrier.grounded ? thisForce.y : thisForce.y * -1;
                    }
                    else if (carrier.attackAxis == 2)
                    {
                        thisForce = CurveForce;
                    }
                    else thisForce = Force;


                    // rotation.y is the quaternion component, which is zero for an unturned
                    // weapon, so any Y rotation counts as facing left.
                    var facing = transform.rotation.y == 0 ? 1 : -1;
                    if (!carrier.grounded) 
                        carrier.SetStopState(0.2f);

                    if (col.transform.CompareTag("Ball"))
                    {
                        target.Hit(new Vector2(facing * thisForce.x, thisForce.y), false);
                    }
                }
            }
        }
    }
    
    void OnDrawGizmos() 
    {
        Gizmos.DrawWireCube(hitPos.position, new Vector2(Range.x, Range.y));
    }
}

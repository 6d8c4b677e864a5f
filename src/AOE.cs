/*
 * A throwable area weapon. Attack detaches it from its holder and launches it through its
 * Rigidbody2D, and enabling it starts a timer that explodes it after ExpireTime seconds. The
 * explosion pushes each IAttackable found in a box around hitPos, other than the parent, and then
 * deactivates the object. OnThrow fires at launch, and OnExpire fires just before the timed
 * explosion.
 */
using System.Collections;
using UnityEngine;

public class AOE : Weapon,IExpirable
{
   
   [SerializeField] private Transform hitPos;

    public float ExpireTime { get; set; }
    protected virtual void OnEnable()
    {
        StartCoroutine(TimeToExpire());
    }

    public override void Attack(AttackType attackType)
    {
        // The attackType argument is not passed on, so the base attack always runs as a basic
        // attack.
        base.Attack(AttackType.BasicAttack);
        // Facing comes from the sign of the holder's x scale, and it must be read before
        // unparenting. A flipped holder with scale x -1 throws at (-5, 5).
        var sign = Mathf.Sign(transform.parent.localScale.x);
        transform.SetParent(null);
        var rb = GetComponent<Rigidbody2D>();
        rb.simulated = true;
        rb.velocity = new Vector2(sign * 5, 5);
        ReadyToAttack = false;
        OnThrow?.Invoke();
    }


    protected void OnExplode()
    {
        // The box is Range.x wide and Range.y tall around hitPos, tilted 0.1 degrees.
        var hits = Physics2D.OverlapBoxAll(hitPos.position, new Vector2(Range.x, Range.y), 0.1f);
        if (hits.Length > 0)
        {
            foreach (var collider in hits)
            {
                var target = collider?.GetComponent<IAttackable>();
                if (target != null && collider.transform != transform.parent)
                {
                    var dir = collider.transform.position - transform.position;
                    // Each force component scales with the offset on its own axis, so a target
                    // above the blast is pushed up.
                    target.Hit(new Vector2(dir.x * Force.x, dir.y * Force.y), false);
                }
            }
        }
        gameObject.SetActive(false);
        transform.SetParent(null);
    }

    private void OnDrawGizmos()
    {
        Gizmos.DrawCube(hitPos.position,new Vector2(Range.x,Range.y));
    }
    
    public void OnEnd()
    {
        // After an explosion the object is inactive, so a later OnEnd call does nothing and a
        // target is not hit twice.
        if (!gameObject.activeInHierarchy) return;
        OnExplode();
    }

    IEnumerator TimeToExpire()
    {
        yield return new WaitForSeconds(ExpireTime);
        OnExpire?.Invoke();
        OnEnd();
    }
    
    public delegate void AoeExpire();
    
    public event AoeExpire OnExpire;
    public event AoeExpire OnThrow;
}

/*
 * A grenade flies by Rigidbody2D velocity rather than Movement, and it explodes in a circle of
 * radius range. The explosion happens on contact and when its lifetime ends.
 */
using UnityEngine;
public class GrenadeBullet : Bullet
{
    public float range;
    private Rigidbody2D _body;
    public Vector2 bulletVelocity;

    public override void OnEnable()
    {
        base.OnEnable();
        _body = GetComponent<Rigidbody2D>();
        if (carrier != null)
        {
            // The horizontal direction points away from the carrier: a grenade spawned right of
            // the carrier gets +bulletVelocity.x. If carrier is not yet assigned, the existing
            // velocity is kept.
            _body.velocity = new Vector2(Mathf.Sign(transform.position.x-carrier.transform.position.x) * bulletVelocity.x, bulletVelocity.y);
        }
    }

    public virtual void OnTriggerEnter2D(Collider2D other)
    {
        if (other.CompareTag("Ball")||other.transform.name == carrier.transform.name)
        {
            return;
        }
        Explode();
        base.OnTriggerEnter2D(other);
    }

    public override void BulletDestroy()
    {
        // Exploding here means that an expired lifetime also detonates the grenade.
        Explode();
        base.BulletDestroy();
    }

    private void Explode()
    {
        // Only the first IAttackable found gets hit before the return. With bulletForce (4, 2) and
        // direction (-1, 0) the push is (-4, 2), because the vertical force is not scaled by
        // direction.
        var hits = Physics2D.OverlapCircleAll(transform.position, range);

        if (hits.Length > 0)
        {
            foreach (var collider in hits)
            {
                var target = collider?.GetComponent<IAttackable>();
                if (target != null && collider.transform != transform.parent)
                {
                    OnDamage();
                    target.Hit(new Vector2(bulletForce.x * bulletDirection.x, bulletForce.y), false);
                    return;
                }
            }
        }
    }
    
    private void OnDrawGizmos()
    {
        Gizmos.DrawSphere(transform.position,range);
    }
}

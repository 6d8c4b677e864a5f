/*
 * A straight-flying bullet that damages only IAttackables tagged Player. Any other non-ignored
 * contact still deactivates it through the base trigger.
 */
using UnityEngine;

public class SawGunBullet : Bullet
{
    public virtual void OnTriggerEnter2D(Collider2D other)
    {
        if (other.CompareTag("Ball") || other.transform.name == carrier.transform.name)
        {
            return;
        }

        var iAttackable = other.GetComponent<IAttackable>();
        if (iAttackable != null && other.CompareTag("Player"))
        {
            var force = new Vector2(bulletForce.x * bulletDirection.x, bulletForce.y);
            OnDamage();
            iAttackable.Hit(force, false);
        }
        base.OnTriggerEnter2D(other);
    }
    
    public override void Movement()
    {
        base.Movement();
        // The move is along local axes: speed 10, direction (1, 0) and a 0.02 s frame move it 0.2
        // units.
        transform.Translate(bulletDirection * (bulletSpeed * Time.deltaTime));
    }
}

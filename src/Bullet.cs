/*
 * A base projectile. Enabling it starts a loop that calls Movement once per frame until
 * bulletLifeTime runs out, and then BulletDestroy deactivates the object instead of destroying it.
 * A trigger with anything except other bullets, Light or Ball tags or the carrier ends it early,
 * and OnDamage fills the rage bar.
 */
using System.Collections;
using UnityEngine;

public class Bullet : MonoBehaviour
{
   [HideInInspector] public Character carrier;
   [HideInInspector] public Vector2 bulletDirection;
   [HideInInspector] public float bulletSpeed;
   [HideInInspector] public float bulletLifeTime;
   [HideInInspector] public Vector2 bulletForce;

   public virtual void OnEnable()
   {
      StartCoroutine(LifeCycle());
   }

   IEnumerator LifeCycle()
   {
      // The timer counts down by frame time, so a lifetime of 1 at 60 fps calls Movement about 60
      // times.
      var timer = bulletLifeTime;
      var wait = new WaitForEndOfFrame();
      while (timer > 0)
      {
         Movement();
         timer -= Time.deltaTime;
         yield return wait;
      }
      BulletDestroy();
   }
   public virtual void Movement()
   {
      
   }

   public virtual void OnTriggerEnter2D(Collider2D other)
   {
      // The carrier is matched by name, not by reference, so carrier must be set before any
      // trigger can happen.
      if (other.GetComponent<Bullet>() || other.CompareTag("Light")||other.CompareTag("Ball") ||other.transform.name == carrier.transform.name)
      {
         return;
      }
      BulletDestroy();
   }

   public virtual void BulletDestroy()
   {
      gameObject.SetActive(false);
   }
   
   public void OnDamage()
   {
      // Each damaging hit adds a quarter, so four hits fill an empty bar. No rage is added while
      // the bar is full, before an elemental is chosen, or during elemental state.
      if (UIManager.instance.rageBar.fillAmount >= 1 || !UnityEngine.PlayerPrefs.HasKey(PlayerPrefsKeys.ChoosenElementalName.ToString()) ||
          GameManager.instance.elementalState) return;
      UIManager.instance.rageBar.fillAmount += 0.25f;
   }
}

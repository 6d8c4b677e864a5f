/*
 * A trigger projectile that, on touching a player, applies the elemental chosen in player prefs to
 * one nearby character. It disables itself on touching ground or a player. OnEnable resets its
 * state on each enable, OnTriggerEnter2D picks and applies the effect, and ElementalDestroy parks
 * the object instead of destroying it.
 */
using UnityEngine;

public class ElementalBullet : MonoBehaviour
{
    public Elementals _type;
    [SerializeField] private Vector2 direction;
    [SerializeField] private float speed, range;
    private Rigidbody2D _body;
    [HideInInspector] public Transform target;

    private void OnEnable()
    {
        // This runs on every enable, so a reused bullet gets zero velocity and a freshly read
        // element. Enum.Parse throws if the stored name is not an Elementals member.
        _body = GetComponent<Rigidbody2D>();
        _body.velocity = Vector2.zero;
        _type = (Elementals) System.Enum.Parse(typeof(Elementals),
            GameManager.instance.playerPrefsManager.GetStringData(PlayerPrefsKeys.ChoosenElementalName, ""));
    }

    public void OnTriggerEnter2D(Collider2D other)
    {
        // Only Ground and Player triggers matter; any other collider leaves the bullet untouched.
        if (!other.CompareTag("Ground") && !other.CompareTag("Player")) return;
            
        if (other.CompareTag("Ground"))
        {
            ElementalDestroy();
        }
        else
        {
            var list = Physics2D.OverlapCircleAll(transform.position, range);
            if (list.Length != 0)
            {
                foreach (var col in list)
                {
                    var character = col.GetComponent<BasicCharacter>();
                    if (character == null) continue;
                    // The character held in target is skipped. The break after the switch means
                    // only the first other character found in the circle gets the effect.
                    if (col.transform == target) continue;
                    switch (_type)
                    {
                        case Elementals.Frost:

                            character.StartFreez();
                            break;

                        case Elementals.Solar:

                            Debug.Log("SET SOLAR!");
                            break;

                        case Elementals.Poison:

                            Debug.Log("SET POSION!");
                            break;

                        default:
                            throw new System.ArgumentOutOfRangeException();
                    }

                    break;
                }
            }

            ElementalDestroy();
        }
    }

    private void ElementalDestroy()
    {
        // The object is parked at a fixed point and disabled rather than destroyed, so it can be
        // enabled again and reset by OnEnable.
        transform.position = new Vector3(0, 30, 12);
        gameObject.SetActive(false);
    }

    public void Movement()
    {
    }

    private void Update()
    {
        Movement();
    }
}

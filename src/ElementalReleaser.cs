/*
 * Spawns pooled bullets aimed at a target from random points above the scene for three seconds,
 * then clears GameManager's elemental state. Each frame has a one-in-25 chance to launch, since
 * Random.Range(0, 25) yields 0 to 24 and only 8 passes.
 */
using System.Collections;
using UnityEngine;

public class ElementalReleaser : MonoBehaviour
{
    public static ElementalReleaser instance;
    public GameObject elementalBullet;
    /// <summary>
    /// Shared by every running Release, so overlapping calls drain it together and end sooner.
    /// </summary>
    private float _period=3f;
    void Start()
    {
        instance = this;
    }

    public void StartRelease(Transform target)
    {
        StartCoroutine(Release(target));
    }
    IEnumerator Release(Transform target)
    {
        var wait = new WaitForEndOfFrame();
        while (_period>0)
        {
            if (Random.Range(0, 25) == 8)
            {
                var bullet = GameManager.instance.poolManager.CheckPool(elementalBullet);
                bullet.GetComponent<ElementalBullet>().target = target;
                bullet.transform.position = new Vector3(Random.Range(-15, 15), 23, 12);
                bullet.SetActive(true);
            }

            _period -= Time.deltaTime;
            yield return wait;
        }

        _period = 3f;
        GameManager.instance.elementalState = false;
    }
}

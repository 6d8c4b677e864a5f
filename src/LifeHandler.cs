/*
 * Destroys its GameObject lifeTime seconds after StartTimer runs. The wait is fixed when
 * StartTimer is called, so changing LifeTime afterwards does not shorten or extend a running
 * timer.
 */
using Unity.Netcode;
using System.Collections;
using UnityEngine;


public class LifeHandler : NetworkBehaviour
{
    [SerializeField]
    private float lifeTime;

    public float LifeTime { get => lifeTime; set => lifeTime = value; }

    public void StartTimer()
    {
        StartCoroutine(LifeTimer());
    }

    IEnumerator LifeTimer()
    {
        yield return new WaitForSeconds(lifeTime);
        Destroy(gameObject);
    }

    public void MoveBall(float stopPos, float time)
    {
        if (IsOwner)
        {
            if (IsClient)
            {

            }
        }
    }
}

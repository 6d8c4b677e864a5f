/*
 * Moves this object along the poses path with iTween. On arrival it deactivates the object and
 * invokes onCompeleteAction.
 */
using UnityEngine;

public class CurveMovementOnAPath : MonoBehaviour
{
    [HideInInspector]
    public RectTransform[] poses;
    [HideInInspector]
    public System.Action onCompeleteAction;
    public float time;
    public iTween.EaseType _easeType;
    public Vector3 scale;

    private void OnEnable()
    {
        transform.localScale = scale;
    }

    public void Move()
    {
        // iTween calls "CnComplete" on this object by name, so the string must match that method.
        iTween.MoveTo(gameObject, iTween.Hash(
            "path", poses,
            "time", time,
            "easetype",_easeType,
            "oncomplete", "CnComplete",
            "oncompleteparams", gameObject,
            "oncompletetarget", gameObject));
    }

    void CnComplete(object value)
    {
        (value as GameObject).SetActive(false);
        onCompeleteAction?.Invoke();
    }
}

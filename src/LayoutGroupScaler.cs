/*
 * Every frame, each child RectTransform eases toward targetSize reduced by factor times its
 * distance from focusPos along the chosen axis. Children near the focus therefore grow and far
 * ones shrink. The child list is captured once in Start, so children added later are not scaled.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;

public class LayoutGroupScaler : MonoBehaviour
{
    [SerializeField] private Transform focusPos;

    RectTransform[] elements;
    [SerializeField] private float speed, factor;
    float[] _distance;

    [SerializeField] Direction _direction;


    public enum Direction
    {
        Horizontal,
        Vertical
    }

    [SerializeField] Vector2 targetSize;

    void Start()
    {
        elements = new RectTransform[transform.childCount];
        _distance = new float[elements.Length];

        for (int i = 0; i < transform.childCount; i++)
        {
            elements[i] = transform.GetChild(i).GetComponent<RectTransform>();

        }
    }

    void Update()
    {
        for (int i = 0; i < elements.Length; i++)
        {
            if (_direction == Direction.Vertical)
                _distance[i] = Mathf.Abs(elements[i].position.y - focusPos.position.y);
            else
                _distance[i] = Mathf.Abs(elements[i].position.x - focusPos.position.x);

            // Example: targetSize (200, 100), factor 0.5 and distance 40 give a target of (180,
            // 80). Lerping by speed times deltaTime eases toward that size instead of snapping to
            // it.
            elements[i].sizeDelta = Vector2.Lerp(elements[i].sizeDelta, new Vector2(targetSize.x - factor * _distance[i], targetSize.y - factor * _distance[i]), speed * Time.deltaTime);
        }
    }
}

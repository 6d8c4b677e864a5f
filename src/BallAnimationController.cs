using UnityEngine;

/// <summary>
/// Plays the "End" trigger on the Animator when ScoreManager reports the end of time.
/// </summary>
public class BallAnimationController : MonoBehaviour
{
    private Animator _animator;

    private float _blendTreeFactor;
    
    private Quaternion _targetQuaternion;
    
    private void OnEnable()
    {
        ScoreManager.OnEndOfTime.AddListener(OnEndOfTime);
    }
    
    private void OnDisable()
    {
        ScoreManager.OnEndOfTime.RemoveListener(OnEndOfTime);
    }

    private void OnEndOfTime()
    {
        _animator.SetTrigger("End");
    }
    
    // Start is called before the first frame update
    void Start()
    {
        // _animator is assigned in Start; the end-of-time listener relies on it being set before
        // that event fires.
        _animator = GetComponent<Animator>();
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}

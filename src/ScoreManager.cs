/*
 * Static UnityEvents let managers such as UIManager and PositionManager announce and react to
 * goals, ball collisions, the start and end of time, paper falling and player readiness without
 * holding a reference. The singleton instance holds the right and left scores and a goal flag.
 */
using UnityEngine.Events;
using UnityEngine;

public class ScoreManager : MonoBehaviour
{
    public static ScoreManager instance;
    public static UnityEvent<int> OnGoal = new UnityEvent<int>() ;
    public static UnityEvent<int> OnBallCollision = new UnityEvent<int>();
    public static UnityEvent OnEndOfTime = new UnityEvent();
    public static UnityEvent OnStartOfTime = new UnityEvent();
    public static UnityEvent startFallingPaper = new UnityEvent();
    public static UnityEvent<float> AllPlayersAreReady = new UnityEvent<float>();
    
    
    private int _rightScore;
    private bool _isGoal;
    private int _leftScore;
    public bool isGoal { get => _isGoal; set => _isGoal = value; }
    public int rightScore { get => _rightScore; set => _rightScore = value; } 
    public int leftScore { get => _leftScore; set => _leftScore = value; }
    
   
    private void OnEnable()
    {
        // The most recently enabled ScoreManager becomes the shared instance.
        instance = this; 
    }
}

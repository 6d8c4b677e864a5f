/// <summary>
/// The three results a node reports: RUNNING, SUCCESS or FAILURE, numbered 0 to 2.
/// </summary>
public enum NodeState
{
    RUNNING,SUCCESS,FAILURE
}

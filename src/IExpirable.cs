/// <summary>
/// Contract for objects with a settable expire time and a callback run at their end.
/// </summary>
public interface IExpirable
{
    float ExpireTime { get; set; }
    void OnEnd();
}

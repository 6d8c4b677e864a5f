/// <summary>
/// Ball kinds _default, fireBall and windBall; _default is value 0, so it is the default.
/// </summary>
public enum BallTypes
{
    _default,
    fireBall,
    windBall
}

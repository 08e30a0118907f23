/// <summary>
/// Where the ball is: at rest on the field, flying along its trajectory, flying with a player
/// committed to it, or held by a player.
/// </summary>
public enum BallStatus
{
    Idle,
    InAir,
    Claimed,
    Carried
}

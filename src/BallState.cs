/// <summary>
/// Five ball states numbered from 1, leaving 0 as an unnamed default.
/// </summary>
public enum BallState
{
    Normalcy = 1, InvincibleState = 2, Die = 3, Promoted = 4, FreeFall = 5
}

/// <summary>
/// Two modes numbered from 1, so the default value 0 names neither.
/// </summary>
public enum ArenaType
{
    StageMode = 1, EndlessMode = 2
}

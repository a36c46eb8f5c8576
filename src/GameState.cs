/// <summary>
/// Four game phases numbered from 1, so the default value 0 names none.
/// </summary>
public enum GameState
{
    InHall = 1, InGame = 2, Stop = 3, GameOver = 4
}

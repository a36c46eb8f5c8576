/// <summary>
/// Sound ids: the UI uses 1001 for buttons, and the 2000s and 3000s cover the rest.
/// </summary>
public enum SoundClip
{
    Button = 1001, Hit = 2001, BreakUp = 2002, Skill = 2003, Die = 2004, Thump = 2005,
    GameStart = 3001, GameScene = 3002, Restar = 3003, Promoted = 3004
}

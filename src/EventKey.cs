/// <summary>
/// 事件名称，EventManage按此分发
/// </summary>
public enum EventKey
{
    /// <summary>
    /// Values are numbered from 0 in the order written, so inserting or reordering names shifts
    /// every later value's number.
    /// </summary>
    PlayScoreChange, GameEnterArena, GameArenaBePromoted, GameContinue, GameClearing, ReturnToTheHall,
    PlayFreeFallEnd, PlayGemChange, PlayDie, PlayStateChange, CreateCheckPoint, ThroughCheckPoint,
    UnlockTheSkin, PlayEnergyChange, PlayChangeSkin, PlayRapidDrop, UpDateDailyBonus, UpDatePackage
}

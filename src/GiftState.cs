/// <summary>
/// Gift claim states numbered 1 to 3, and 0 is unnamed.
/// </summary>
public enum GiftState { AlreadyGet = 1, AbleToGet = 2, NotGet = 3 }

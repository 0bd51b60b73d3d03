/// <summary>
/// Award kinds; Config.CurrentAwardType holds the current one, starting at Good.
/// </summary>
public enum AwardType { Good, Better, Best, Super, FirstPay, AcceptedSuccess }

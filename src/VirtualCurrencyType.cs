/// <summary>
/// Two values with no explicit numbers, so SaveMePur is 0 and MotoTopLevelPur is 1.
/// </summary>
public enum VirtualCurrencyType { SaveMePur, MotoTopLevelPur }

/// <summary>
/// Competition kinds; Config.competitionType holds the current one, starting at Pk.
/// </summary>
public enum CompetitionType { Pk, WholePeople }

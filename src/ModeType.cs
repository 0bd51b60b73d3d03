/// <summary>
/// Mode goals; Page7GameOver.CurrentModeData maps each one to this race's figure.
/// </summary>
public enum ModeType { Distance, OverCar, PerfectOverCar, Score, Gold, Boss }

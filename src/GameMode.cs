/// <summary>
/// Race or menus: GameControl sets MenuMode on stop and MainPlayMode on revive.
/// </summary>
public enum GameMode { MainPlayMode, MenuMode }

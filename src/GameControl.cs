public class GameControl {
    // Ends the race.
    public static void StopGame() {
        Config.CurrentMode = GameMode.MenuMode;
    }

    // Resumes the race after a revive.
    public static void PlayBySaveMe() {
        Config.CurrentMode = GameMode.MainPlayMode;
    }
}

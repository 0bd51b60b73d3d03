public class GameModeSelect {
    // The localized unit of the current mode's type.
    public static string GetShowUnit() {
        return Localization.Localize("Unit" + GameConfig.Modes.CurrentType);
    }
}

// The game's static state: what the pages read and set between a race and the menus.
public class Config {
    public enum TagStatus { TagByNormal, TagByTest, TagByPurchase }

    // Purchase mode is the usual one; TagByTest while a test drive runs.
    public static TagStatus TestDriveTag = TagStatus.TagByPurchase;
    public static AwardType CurrentAwardType = AwardType.Good;
    // The NameKey of the moto offered for a test drive; it starts locked.
    public static string TestDriveMoto = "MotoName5";
    // Time.time from which a new gift may be offered.
    public static float gift_last_time = 0f;
    public static int currentLevelPlayCount = 0;

    // The race's results.
    public static int GoldByPlaying = 0;
    public static float currentPlayDistance = 0f;
    public static float currentPlayScore = 0f;
    public static int currentPlayOverCar = 0;
    public static int currentPerfectOverCar = 0;
    public static int currentBossDamage = 0;

    // The revive price in emeralds, and the revives of this race.
    public static int currentEmerald = 2;
    public static int currentSavemeCount = 0;
    public static bool isScoreRanking = false;
    public static bool successBuyMoto = false;
    public static int successBuyMotoIndex = -1;
    public static ChannelID channelId = ChannelID.MM;
    public static int currentCupType = 0;
    public static CompetitionType competitionType = CompetitionType.Pk;
    public static bool isChangeScene = false;
    public static int girlIndex = 0;
    // The first purchase's extra nitrogen, invincible and missile counts.
    public static int[] AwardList = { 5, 5, 5 };
    public static GameMode CurrentMode = GameMode.MainPlayMode;
}

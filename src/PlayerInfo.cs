/// <summary>
/// One ranking entry; IsMyself marks the player's own, which RankingControl makes.
/// </summary>
public class PlayerInfo {
    public string Name;
    public float Score;
    public bool IsMyself;
}

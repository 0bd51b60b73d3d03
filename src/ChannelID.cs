/// <summary>
/// Channel choices; Config.channelId holds the current one, starting at MM.
/// </summary>
public enum ChannelID { MM, CT, M360 }

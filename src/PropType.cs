/// <summary>
/// Prop kinds; nitrogen, invincible and missile match the counts that products add.
/// </summary>
public enum PropType { Gold, Emerald, Nitrogen, Invincible, Missile }

/// <summary>
/// Lists the bullet kinds, with Last after the five named kinds.
/// </summary>
public enum BulletType
{
    Star,
    Umbrella,
    Shovel,
    Coin,
    PullTab,
    Last
}

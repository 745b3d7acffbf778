/// <summary>
/// Describes an object that a PlayerController can own and drop, holding a bullet count and kind.
/// </summary>
interface IHomable
{
    void Own(PlayerController owner);
    void Drop();
    BulletType GetBulletType();
    int GetNumBullets();
    void AddBullets(int amount);
    void DecBullets(int amount = 1);
}

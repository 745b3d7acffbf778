/// <summary>
/// Takes a damage amount, returns a bool, and reports a float energy.
/// </summary>
public interface IDamageable
{
    public bool AddDamage(float damage);
    public float GetEnergy();
}

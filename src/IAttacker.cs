/// <summary>
/// Reports a float attack radius for the types that implement it.
/// </summary>
interface IAttacker
{
    public float GetAttackRadius();
}

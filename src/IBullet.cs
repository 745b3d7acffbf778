/*
 * Describes a bullet with a settable kind, fired from a start position along a direction.
 */
using UnityEngine;

public interface IBullet
{
    BulletType Type { get; set; }
    void Shoot(Vector3 startPosition, Vector3 direction);
}

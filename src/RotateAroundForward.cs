/*
 * Spins about its local forward axis at rotationSpeed × 30 degrees per second, so a rotationSpeed
 * of 2 gives 60.
 */
using UnityEngine;

public class RotateAroundForward : MonoBehaviour
{
    [SerializeField]
    private float rotationSpeed;

    private void Update()
    {
        transform.Rotate(Vector3.forward, rotationSpeed * 30 * Time.deltaTime);
    }
}

/*
 * Spawns the Effect prefab yDelta above this object and scales it uniformly. It then pushes it
 * toward the main camera by twice the scale.
 */
using UnityEngine;

public class AttackEvents : MonoBehaviour
{

    [SerializeField]
    private GameObject Effect;
    [SerializeField]
    private float yDelta;
    [SerializeField]
    private float scale;
    public void SpawnEffect()
    {
       Vector3 position = transform.position;
        position.y += yDelta;
        GameObject effect = Instantiate(Effect, position, Quaternion.identity);
        effect.transform.localScale = Vector3.one * scale;
        // A scale of 0.5 moves the effect 1 unit against the camera's forward direction, so it
        // ends up nearer the camera.
        effect.transform.position += 
            -Camera.main.transform.forward * scale * 2;
    }

}

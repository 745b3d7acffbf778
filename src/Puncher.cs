using UnityEngine;

/// <summary>
/// This marks a collider as a punch; Home and PlayerController read Damage when a trigger touches
/// it.
/// </summary>
public class Puncher : MonoBehaviour
{
    [SerializeField]
    private float damage = 20;

    public float Damage { get { return damage; } }
	// Use this for initialization
	void Start ()
    {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}

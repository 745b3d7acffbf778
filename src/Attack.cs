using UnityEngine;

/// <summary>
/// It supplies the reach FollowTarget uses to switch from walking to attacking.
/// </summary>
public class Attack : MonoBehaviour, IAttacker
{
    [SerializeField]
    private float attackRadius;
    [SerializeField]
    private float attackDamage = 10;

    public float AttackDamage { get { return attackDamage; } }

    public float GetAttackRadius()
    {
        return attackRadius;
    }
	// Use this for initialization
	void Start ()
    {
		
	}
	
	// Update is called once per frame
	void Update ()
    {
		
	}
}

using UnityEngine;

/// <summary>
/// Enemy steering. Each frame the enemy snaps to y = 0 and turns to face the player on the
/// horizontal plane. It then walks toward the player until within the attacker's radius, and
/// attacks there. An overlapping enemy with lower Priority makes it wait one second. Nothing
/// happens while it is dead or while layer 0 of the Animator is in the Damaged state.
/// </summary>
public class FollowTarget : MonoBehaviour
{
    [SerializeField]
    private float speed = 4;

    private PlayerController playerController;
    public int Priority { get; set; }
    private IAttacker attacker;
    private float radiusCollider;
    private Damageable damageable;
    private float awakeIn;
    private Animator animator;
    public PlayerController Player
    {
        get { return playerController;  }
        set { playerController = value; }
    }

    // Use this for initialization
    void Start ()
    {
        attacker = GetComponent<IAttacker>();
	    radiusCollider = GetComponent<SphereCollider>().radius;
        animator = GetComponent<Animator>();
        damageable = GetComponent<Damageable>();
	}
	
	// Update is called once per frame
	void Update ()
    {
        if (damageable != null && damageable.IsDead)
            return;
        if (animator.GetCurrentAnimatorStateInfo(0).IsName("Damaged"))
            return;
        Vector3 posY0 = transform.position;
        posY0.y = 0;
        transform.position = posY0;
        Vector3 distance = playerController.transform.position - transform.position;
        Vector3 distanceY0 = distance;
        distanceY0.y = 0;
        transform.forward = distanceY0.normalized;
        // During the wait, the enemy keeps turning toward the player but neither moves nor checks
        // its neighbours.
        if(awakeIn > 0)
        {
            awakeIn -= Time.deltaTime;
            return;
        }

        foreach (Collider c in Physics.OverlapSphere(transform.position, radiusCollider))
        {
            FollowTarget f = c.gameObject.GetComponent<FollowTarget>();
            // OverlapSphere also returns this object, but its equal Priority never blocks it. Only
            // a strictly lower Priority blocks, so equals never wait for each other.
            if (f != null && f.Priority < Priority)
            {
                awakeIn = 1;
                animator.SetFloat("speed", 0);
                return;
            }
        }

        // Range is measured with the full 3D distance, including any height gap, while the step
        // below uses only the horizontal part.
        if (distance.magnitude > attacker.GetAttackRadius())
        {
            distance.y = 0;
            transform.position += distance.normalized * speed * Time.deltaTime;
            animator.SetFloat("speed", 1);
        }
        else
        {
            animator.SetFloat("speed", 0);
            animator.SetTrigger("Attack");
        }
    }
}

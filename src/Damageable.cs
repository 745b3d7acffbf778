/*
 * Tracks energy for an animated target. Bullets entering its trigger subtract their Damage and go
 * back to the pool. A survivable hit fires the Damage trigger, and reaching zero sets IsDead on
 * the Animator and destroys the object 3 seconds later.
 */
using UnityEngine;

public class Damageable : MonoBehaviour, IDamageable
{
    [SerializeField]
    private float energy = 100;

    private Rigidbody rigidbody;
    private Animator animator;

    /// <summary>
    /// The death state is read from the Animator parameter, so it depends on the Animator that
    /// Start caches.
    /// </summary>
    public bool IsDead
    {
        get
        {
            return animator.GetBool("IsDead");
        }
    }

    public bool AddDamage(float damage)
    {
        energy -= damage;
        if (energy <= 0)
        {
            animator.SetBool("IsDead", true);
            Destroy(gameObject, 3f);
            return true;
        }

        animator.SetTrigger("Damage");
        return false;
    }

    // Use this for initialization
    void Start ()
    {
        rigidbody = GetComponent<Rigidbody>();
        animator = GetComponent<Animator>();
        // This overwrites the serialized energy, so every instance starts at 100.
        energy = 100;
	}
	
	// Update is called once per frame
	void Update ()
    {
		
	}

    private void OnTriggerEnter(Collider other)
    {
        // After death, hits are ignored during the 3-second delay and those bullets are not
        // recycled.
        if (IsDead)
            return;
        Bullet bullet = other.GetComponent<Bullet>();
        if (bullet != null)
        {
            AddDamage(bullet.Damage);
            bullet.OnDie();
        }
    }

    public float GetEnergy()
    {
        return energy;
    }
}

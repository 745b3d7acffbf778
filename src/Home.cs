/*
 * A pickable base that holds a bullet type, a bullet stock and its own energy. Own parents it at
 * the player's origin and hides the aura, and Drop unparents it and shows the aura again. A
 * Puncher entering its trigger damages it. At zero energy it calls the owner's OnHomeDestroy, if
 * there is an owner, and then destroys itself.
 */
using UnityEngine;

public class Home : MonoBehaviour, IHomable, IDamageable
{
    [SerializeField]
    private BulletType bulletType;

    [SerializeField]
    private int numBullets;

    [SerializeField]
    private float energy = 100;
    private PlayerController playerOwner;
    private GameObject homeAura;

    public void SetAura(GameObject aura)
    {
        homeAura = aura;
    }

    // Use this for initialization
    void Start ()
    {
		
	}

    /// <summary>
    /// Drop and Own both toggle homeAura, so SetAura must have been called before either.
    /// </summary>
    public void Drop()
    {
        gameObject.transform.SetParent(null);
        playerOwner = null;
        homeAura.SetActive(true);
    }

    public BulletType GetBulletType()
    {
        return bulletType;
    }

    public void Own(PlayerController owner)
    {
        playerOwner = owner;
        transform.SetParent(owner.transform);
        transform.localPosition = Vector3.zero;
        transform.localRotation = Quaternion.identity;
        homeAura.SetActive(false);
    }

    // Update is called once per frame
    void Update ()
    {
		
	}

    public int GetNumBullets()
    {
        return numBullets;
    }

    public void AddBullets(int amount)
    {
        numBullets += amount;
    }

    /// <summary>
    /// There is no floor at zero here; PlayerController only decrements after checking that the
    /// count is above zero.
    /// </summary>
    public void DecBullets(int amount = 1)
    {
        numBullets -= amount;
    }

    public bool AddDamage(float damage)
    {
        energy -= damage;
        if (energy <= 0)
        {
            // The owner drops its references to this home before the object is destroyed.
            if (playerOwner != null)
                playerOwner.OnHomeDestroy();
            Destroy(gameObject);
            return true;
        }
        
        return false;
    }

    private void OnTriggerEnter(Collider other)
    {
        Puncher p = other.GetComponent<Puncher>();
        if (p != null)
        {
            AddDamage(p.Damage);
        }
    }

    public float GetEnergy()
    {
        return energy;
    }
}

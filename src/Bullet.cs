/*
 * A pooled projectile. BulletManager hands it out inactive. Shoot activates it and launches it
 * along a direction at the serialized speed. OnDie hides it, stops it and hands it back to its
 * manager, which queues it by Type.
 */
using UnityEngine;

public class Bullet : MonoBehaviour
{
    [SerializeField]
    private float speed = 30f;
    public float Damage = 55f;
    public BulletManager BulletManager;
    private Rigidbody rigidBody;
    private BulletType type;
    

    public BulletType Type
    {
        get
        {
            return type;
        }

        set
        {
            type = value;
        }
    }

    public void Shoot(Vector3 startPosition, Vector3 direction)
    {
        // Shoot can run on a pooled object that has never been active, so Start has not yet cached
        // the Rigidbody; it is fetched here instead.
        if(rigidBody == null)
            rigidBody = GetComponent<Rigidbody>();
        gameObject.SetActive(true);
        transform.position = startPosition;
        transform.forward = direction;
        rigidBody.velocity = direction * speed;
    }

    void Start ()
    {
        rigidBody = GetComponent<Rigidbody>();
    }

    public void OnDie()
    {
        gameObject.SetActive(false);
        rigidBody.velocity = Vector3.zero;
        BulletManager.RestoreBullet(this);

    }
	
	// Update is called once per frame
	void Update ()
    {
        // A bullet that hits nothing and falls below y = -10 is recycled here.
        if(transform.position.y < -10)
        {
            OnDie();
        }
	}
}

/*
 * Drives the player. Each Update first runs CheckInput: Fire1 shoots from the carried home's stock
 * through the BulletManager pool, and Fire3 picks up a nearby IHomable or drops the carried one.
 * Movement is then read from the axes, halved while carrying and blocked past the left camera
 * limit and the near and far z bounds. The camera follows in x. The energy text shows the home's
 * energy while carrying, otherwise the player's, and punches only hurt the player when nothing is
 * carried.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class PlayerController : MonoBehaviour, IDamageable
{
    [SerializeField]
    private BulletManager bulletManager;
    [SerializeField]
    private InGameGUI GUI;
    [SerializeField]
    private float energy = 40;

    [SerializeField]
    private float speed = 30;

    [SerializeField]
    private float maxCameraDistX = 1;
    [SerializeField]
    private float farZ =0.33f;
    [SerializeField]
    private float nearZ = -5;

    private Camera camera;
    public float distX;

    private SphereCollider sphereCollider;
    private IHomable home;
    private IDamageable homeDamage;
    private Animator animator;

    /// <summary>
    /// This is a write-only property that sets the HUD text directly; an empty string blanks the
    /// counter when nothing is carried.
    /// </summary>
    private string numBullets { set { GUI.BulletsCounter.text = value; } }

    private void SetBullet(BulletType bulletType)
    {
        GUI.SetBulletImageType((int)bulletType);
    }
    // Use this for initialization
    void Start ()
    {
        camera = Camera.main;
        sphereCollider = GetComponent<SphereCollider>();
        numBullets = "";
        animator = GetComponentInChildren<Animator>();
    }

    private void CheckInput()
    {
        if(Input.GetButtonDown("Fire1"))
        {
            // The evaluation order matters. Shoot runs only while stock remains, and the stock
            // drops only when the pool actually supplied a bullet.
            if(home != null && home.GetNumBullets() > 0 && Shoot(home.GetBulletType()))
            {
                home.DecBullets();
                numBullets = home.GetNumBullets().ToString();
            }
        }
        if (Input.GetButtonDown("Fire3"))
        {
            if (home == null)
            {
                // Pickup range is the player's own sphere collider radius, and the first collider
                // in the array with an IHomable is taken.
                Collider[] cols = Physics.OverlapSphere(transform.position, sphereCollider.radius);
                for(int i=0; i<cols.Length; i++)
                {
                    IHomable h = cols[i].GetComponent<IHomable>();
                    IDamageable d = cols[i].GetComponent<IDamageable>();
                    if (h != null)
                    {
                        h.Own(this);
                        home = h;
                        numBullets = home.GetNumBullets().ToString();
                        SetBullet(home.GetBulletType());
                        GUI.SetBulletImageVisible(true);
                        // homeDamage comes from the same collider as the home, so the HUD can show
                        // the home's energy while it is carried.
                        homeDamage = d;
                        GUI.Energy.text = homeDamage.GetEnergy().ToString();
                        return;
                    }
                }
            }
            else
            {
                home.Drop();
                home = null;
                homeDamage = null;
                numBullets = "";
                GUI.SetBulletImageVisible(false);
                GUI.Energy.text = energy.ToString();
            }
        }
    }

    /// <summary>
    /// The bullet starts 1 unit above the player's position and travels along the player's facing.
    /// Returns false when that type's pool is empty.
    /// </summary>
    private bool Shoot(BulletType type)
    {
        Bullet bullet = bulletManager.GetBullet(type);
        if (bullet != null)
        {
            Vector3 startPosition = transform.position;
            startPosition.y += 1;
            animator.SetTrigger("StarShot");
            bullet.Shoot(startPosition, transform.forward);
            return true;
        }

        return false;
    }

    /// <summary>
    /// Home calls this when it is destroyed while owned. It clears the carry state like a drop, and
    /// the blank energy text is replaced by the player's energy on the next Update.
    /// </summary>
    public void OnHomeDestroy()
    {
        home = null;
        numBullets = "";
        GUI.SetBulletImageVisible(false);
        GUI.Energy.text = "";
        homeDamage = null;
    }

    // Update is called once per frame
    void Update ()
    {
        CheckInput();
        Vector3 speedV3 = Vector3.zero;
        float currentSpeed = home != null ? speed * 0.5f : speed;
        speedV3.x = Input.GetAxis("Horizontal") * currentSpeed;
        speedV3.z = Input.GetAxis("Vertical") * currentSpeed;
        // The player cannot move left once more than 1.8 × maxCameraDistX left of the camera; with
        // the default of 1 that is 1.8 units.
        if (transform.position.x - camera.transform.position.x < -maxCameraDistX * 1.8f)
        {
            if (speedV3.x < 0)
                speedV3.x = 0;
        }

        // The z bounds only block movement further outward, so a player already past nearZ or farZ
        // can still walk back.
        if (transform.position.z < nearZ && speedV3.z < 0)
        {
            speedV3.z = 0;
        }

        if(transform.position.z > farZ && speedV3.z > 0)
        {
            speedV3.z = 0;
        }

        animator.SetFloat("Speed", speedV3.magnitude);

        // At full axis that is speed units per second free, or half while carrying.
        transform.position += speedV3 * Time.deltaTime;
        // The camera follows only to the right, once the player is right of it. It lerps by
        // deltaTime × 5, about 8% of the gap per frame at 60 fps.
        float diffX = transform.position.x - camera.transform.position.x;
        distX = transform.position.x + maxCameraDistX - camera.transform.position.x;
        if (diffX > 0 && distX > 0)
        {
            Vector3 cameraPosition = camera.transform.position;
            cameraPosition.x = transform.position.x;
            camera.transform.position = Vector3.Lerp(camera.transform.position, cameraPosition , Time.deltaTime*5);
        }
        

        // Facing changes only while moving, so Shoot fires along the last direction moved.
        if (speedV3.magnitude > 0)
        {
            transform.forward = speedV3.normalized;
        }
        
        // While carrying, the readout shows the home's energy instead of the player's.
        if(home != null)
        {
            GUI.Energy.text = homeDamage.GetEnergy().ToString();
            return;
        }
        GUI.Energy.text = energy.ToString();
    }

    private void OnTriggerEnter(Collider other)
    {
        // Carrying a home makes the player ignore punches.
        if (home != null)
            return;
        Puncher p = other.GetComponent<Puncher>();
        if (p != null)
        {
            AddDamage(p.Damage);
        }
    }

    public bool AddDamage(float damage)
    {
        energy -= damage;
        if (energy <= 0)
        {
            // At zero energy the player is deactivated and the Selector scene is loaded.
            gameObject.SetActive(false);
            SceneManager.LoadScene("Selector");
            return true;
        }

        return false;
    }

    public float GetEnergy()
    {
        return energy;
    }
}

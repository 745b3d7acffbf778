using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Keeps one queue of bullets per BulletType. Start prebuilds 15 inactive bullets from each prefab.
/// GetBullet dequeues one, and Bullet.OnDie puts it back through RestoreBullet.
/// </summary>
public class BulletManager : MonoBehaviour
{
    [SerializeField]
    private GameObject[] bulletPrefabs;

    private Queue<Bullet>[] bullets;

    // Use this for initialization
    void Start ()
    {
        int numberOfInstances = 15;
        // There is one queue per enum value below Last, so bulletPrefabs must be ordered like
        // BulletType and hold at least that many prefabs.
        bullets = new Queue<Bullet>[(int)BulletType.Last];

        for (int i = 0; i < bullets.Length; i++)
        {
            bullets[i] = new Queue<Bullet>(numberOfInstances);
            for (int j = 0; j < numberOfInstances; j++)
            {
                GameObject gameObject = Instantiate(bulletPrefabs[i]);
                gameObject.SetActive(false);
                Bullet b = gameObject.GetComponent<Bullet>();
                b.BulletManager = this;
                b.Type = (BulletType)i;
                bullets[i].Enqueue(b);
            }
        }
    }

    public void RestoreBullet(Bullet b)
    {
        // The queue is chosen by the bullet's Type, which Start assigned from the prefab index.
        bullets[(int)b.Type].Enqueue(b);
    }

    public Bullet GetBullet(BulletType type)
    {
        int i = (int)type;
        // An empty queue returns null and the pool does not grow; PlayerController.Shoot then
        // reports that no shot was fired.
        if (bullets[i].Count > 0)
        {
            return bullets[i].Dequeue();
        }

        return null;
    }
	
	// Update is called once per frame
	void Update ()
    {
		
	}
}

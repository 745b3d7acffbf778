/*
 * Each frame, counts down one timer per enemy prefab and spawns that enemy at this object's
 * position, flattened to y = 0, linked to the player and given an increasing priority. A separate
 * timer spawns a randomly weighted Home prefab with a bullet count and an aura, but only after
 * this object has moved nextSpawnDist from the last Home spawn.
 */
using UnityEngine;

public class SpawnManager : MonoBehaviour
{
    [SerializeField] PlayerController playerController;
    [SerializeField] GameObject[] enemiesPrefabs;
    /// <summary>
    /// Indexed in step with enemiesPrefabs, so enemiesPrefabs needs at least this many entries.
    /// </summary>
    [SerializeField] float[] spawnCounters;
    [SerializeField] GameObject[] homePrefabs;
    [SerializeField] GameObject magicAura;
    int enemyPriority;
    float homeSpawnCounter = 1;
    Vector3 lastHomeSpawnPosition;
    float nextSpawnDist = 35f;

    // Start is called before the first frame update
    void Start()
    {
        // The first Home therefore spawns only once this object is 35 units from the origin.
        lastHomeSpawnPosition = Vector3.zero;
    }

    // Update is called once per frame
    void Update()
    {
        for (int i = 0; i < spawnCounters.Length; i++)
        {
            spawnCounters[i] -= Time.deltaTime;
            if (spawnCounters[i] <= 0f)
            {
                // The integer overload excludes the maximum, so the reset is 3, 4 or 5 seconds.
                spawnCounters[i] = Random.Range(3, 6);
                GameObject enemy = Instantiate(enemiesPrefabs[i], transform.position, Quaternion.identity);
                enemy.transform.position = new Vector3(enemy.transform.position.x, 0f, enemy.transform.position.z);

                FollowTarget ft = enemy.GetComponent<FollowTarget>();
                ft.Player = playerController;
                // The priority is shared across enemy types: the first spawn gets 0, the next 1.
                ft.Priority = enemyPriority++;
            }
        }

        homeSpawnCounter -= Time.deltaTime;
        if (homeSpawnCounter <= 0f)
        {
            // The timer resets before the distance check, so a rejected attempt still waits 5 to
            // 14 seconds.
            homeSpawnCounter = Random.Range(5, 15);
            Vector3 pos = transform.position;
            pos.y = 0f;
            if((pos - lastHomeSpawnPosition).magnitude < nextSpawnDist)
            {
                return;
            }
            // Rolls of 0–4 pick index 0 (5%), 5–19 index 1, 20–39 index 2, 40–59 index 3, and
            // 60–99 index 4 (40%).
            int randVal = Random.Range(0, 100);
            int homeI = 0;
            if (randVal < 5)
            {
                homeI = 0;
            }
            else if (randVal < 20)
            {
                homeI = 1;
            }
            else if (randVal < 40)
            {
                homeI = 2;
            }
            else if (randVal < 60)
            {
                homeI = 3;
            }
            else if (randVal < 100)
            {
                homeI = 4;
            }
            // For example, index 4 with a roll of 10 gives 10 + 10 = 20 bullets.
            int bullets = Random.Range(1, 20) + (homeI+1)*2;
            GameObject newHome = Instantiate(homePrefabs[homeI], pos, Quaternion.identity);
            newHome.GetComponent<Home>().AddBullets(bullets);
            lastHomeSpawnPosition = pos;

            GameObject newAura = Instantiate(magicAura, newHome.transform.position, Quaternion.identity);
            newHome.GetComponent<Home>().SetAura(newAura);
        }
    }
}

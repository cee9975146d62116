/*
 * Keeps up to targetCountPonys ponies alive, adding at most one every spawnDelay seconds at a
 * random spawn point. Enemy's death calls OnPonyDead, which frees a slot.
 */
using UnityEngine;

/// <summary>
/// Держит в живых targetCountPonys пони
/// </summary>
public class EnemySpawner : MonoBehaviour
{
    public static EnemySpawner instance;

    public GameObject ponyPrefab;
    public Transform[] spawnPoints;
    public int targetCountPonys = 3;
    public int countPonys;
    public float spawnDelay = 1f;

    private float spawnTimer;

    private void Awake()
    {
        instance = this;
    }

    private void Start()
    {
        spawnTimer = spawnDelay;
    }

    private void Update()
    {
        spawnTimer -= Time.deltaTime;
        // The timer keeps falling while at the cap, so a replacement appears on the first frame
        // after a death once a full delay has passed.
        if (spawnTimer > 0 || countPonys >= targetCountPonys) return;
        // The int Range excludes its max, so any point can be picked.
        Transform point = spawnPoints[Random.Range(0, spawnPoints.Length)];
        Instantiate(ponyPrefab, point.position, point.rotation);
        countPonys++;
        spawnTimer = spawnDelay;
    }

    public void OnPonyDead()
    {
        countPonys--;
    }
}

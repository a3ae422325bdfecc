/*
 * Spawns one frog, leaf, bone and eye at their spawn points on start, then another set each time
 * SpawnTimer passes MaxSpawnTime. Every copy faces the same fixed diagonal direction, and nothing
 * here limits how many accumulate.
 */
using UnityEngine;

public class SpawnManager : MonoBehaviour
{
    public GameObject leafSpawnPoint, leaf;
    public GameObject boneSpawnPoint, bone;
    public GameObject eyeSpawnPoint, eye;
    public GameObject frogSpawnPoint, frog;
    public float MaxSpawnTime, SpawnTimer;
    Vector3 spawnRotation;


    // Start is called before the first frame update
    void Start()
    {
        SpawnLeaf();
        SpawnBone();
        SpawnEye();
        SpawnFrog();
    }

    // Update is called once per frame
    void Update()
    {
        SpawnTimer += 1.0f * Time.deltaTime;
        if (SpawnTimer > MaxSpawnTime)
        {
            SpawnFrog();
            SpawnLeaf();
            SpawnBone();
            SpawnEye();
            // Resetting to zero rather than subtracting drops any overshoot, so intervals run
            // slightly longer than MaxSpawnTime.
            SpawnTimer = 0f;
        }

    }

    void SpawnFrog()
    {
        // LookRotation of (1,1,1) points the prefab's forward axis along the diagonal between x, y
        // and z.
        spawnRotation = new Vector3(1f, 1f, 1f);
        Instantiate(frog, frogSpawnPoint.transform.position, Quaternion.LookRotation(spawnRotation));
    }

    void SpawnLeaf()
    {
        spawnRotation = new Vector3(1f, 1f, 1f);
        Instantiate(leaf, leafSpawnPoint.transform.position, Quaternion.LookRotation(spawnRotation));

    }

    void SpawnBone()
    {
        spawnRotation = new Vector3(1f, 1f, 1f);
        Instantiate(bone, boneSpawnPoint.transform.position, Quaternion.LookRotation(spawnRotation));

    }

    void SpawnEye()
    {
        spawnRotation = new Vector3(1f, 1f, 1f);
        Instantiate(eye, eyeSpawnPoint.transform.position, Quaternion.LookRotation(spawnRotation));

    }
}

/*
 * Sets up and runs one stage. Start raises the shared static difficulty, rolls whether the camera
 * scrolls by itself and whether a boss exists, creates the boss and begins the spawn loop. Update
 * moves a Cinemachine dolly either at a fixed speed until the path ends, which starts the boss
 * fight, or after the player. GetGoal turns the same flags into the objective text.
 */
using System.Collections;
using Cinemachine;
using UnityEngine;
using UnityEngine.SceneManagement;


public class FaseMaster : MonoBehaviour
{
    [SerializeField]
    private float cameraSpeed;
    private bool continuous = true, noBoss, bossStarted;
    private GameObject bossObj;

    private static float phaseDifficulty;
    public GameObject[] enemies;

    private void Start() {
        // The static value survives scene loads and grows 30% per stage, so 1 becomes 1.3 and then
        // 1.69; a value of 0 stays 0.
        phaseDifficulty *= 1.3f;
        // About 40% of stages are not continuous, and about 31% have no boss.
        if (Random.Range(0f,1f)>0.6f) {
            continuous = false;
        }
        if (Random.Range(0f,1f)>0.69f) {
            noBoss = true;
        }
        else {
            bossObj = new GameObject();
            bossObj.tag = "Boss";
            bossObj.AddComponent<Boss>();
            bossObj.GetComponent<Boss>().GenerateBoss();
        }
        StartCoroutine(SpawnEnemy());
        Interface.UpdateGoalText();
        Saver.Load();
    }

    void Update () {
        // Only an object carrying a Camera moves the dolly, and the movement stops once the boss
        // fight begins.
        if (gameObject.GetComponent<Camera>() && !bossStarted) {
            if (continuous) {
                if (FindObjectOfType<CinemachineVirtualCamera>().GetCinemachineComponent<CinemachineTrackedDolly>().m_PathPosition < FindObjectOfType<CinemachinePathBase>().PathLength) {
                    FindObjectOfType<CinemachineVirtualCamera>().GetCinemachineComponent<CinemachineTrackedDolly>().m_PathPosition += cameraSpeed * Time.deltaTime;
                }
                else if (!noBoss) {
                    // This is the only place StartBossFight is reached: at the end of a continuous
                    // path.
                    StartBossFight();
                    return;
                }
            }
            else {
                if (!noBoss) {
                    float distance = transform.position.x - FindObjectOfType<Player>().transform.position.x;
                    if (Mathf.Abs(distance) > 2f) {
                        // This equals -2 × cameraSpeed × distance per second. With cameraSpeed 1
                        // and the camera 5 units right of the player, the path position drops by
                        // 10 per second.
                        FindObjectOfType<CinemachineVirtualCamera>().GetCinemachineComponent<CinemachineTrackedDolly>().m_PathPosition += (cameraSpeed/3f*2f) * (distance*-3) * Time.deltaTime;
                    }
                }
            }
        }
    }

    public string GetGoal() {
        if (bossStarted) { return bossObj.GetComponent<Boss>().GetName(); }
        if (continuous) {
            if (noBoss) {
                return "The <b>Queen</b> sent someone to find the Fallen Star for her. Act quickly and get the Star.";
            }
            else {
                return "<b>"+bossObj.GetComponent<Boss>().GetName()+"</b> plans to sell the Fallen Star to the <b>Queen</b>. Make haste and retrieve it.";
            }
        }
        else {
            if (noBoss) {
                return "Someone already found the Fallen Star, before you. Defeat everyone you find and retrieve it.";
            }
            else {
                return "<b>"+bossObj.GetComponent<Boss>().GetName()+"</b> has found the Fallen Star. Make your way through his goons and retrieve it.";
            }
        }
    }

    public static float GetStageDifficulty() {
        return phaseDifficulty;
    }

    public static void SetStageDifficulty(float x) {
        phaseDifficulty = x;
    }

    private void StartBossFight() {
        bossStarted = true;
        bossObj.SetActive(true);
        Interface.UpdateGoalText();
        Interface.UpdateBossHealth();
    }

    IEnumerator SpawnEnemy () {
        float spawnTime = 4.7f;
        if (!continuous) {
            spawnTime += 1.1f;
            if (noBoss) {
                spawnTime /= 1.9f;
            }
        }
        // Waits are 4.7 s when continuous, 5.8 s otherwise, and about 3.05 s without a boss.
        // Difficulty 1.9 subtracts 1, and the floor is 1 s.
        spawnTime = Mathf.Max(spawnTime - GetStageDifficulty()/1.9f, 1f);
        yield return new WaitForSeconds(spawnTime);
        // Only bossless non-continuous stages also spawn 12 units to the left, half the time.
        if (!continuous && noBoss && Random.Range(0,2)==1) {
            Instantiate(enemies[Random.Range(0,enemies.Length)], new Vector3(transform.position.x-12,transform.position.y+Random.Range(-3.1f,2.42f),0), transform.rotation);
        }
        else {
            Instantiate(enemies[Random.Range(0,enemies.Length)], new Vector3(transform.position.x+12,transform.position.y+Random.Range(-3.1f,2.42f),0), transform.rotation);
        }
        // The check follows the wait, so one pending enemy still spawns after the fight begins.
        if (!bossStarted) {
            StartCoroutine(SpawnEnemy());
        }
    }
}

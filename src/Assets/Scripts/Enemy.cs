/*
 * Drives a basic foe. Every few seconds a coroutine picks a step direction toward the player,
 * which fear sometimes reverses, and each frame Move applies it. While the player is in range, the
 * animator's strike counter climbs to 3 and switches on the matching hand collider. On death the
 * foe grants XP and rolls one drop from cumulative chances.
 */
using System.Collections;
using UnityEngine;

public class Enemy : Entity
{
    public float range;
    private int x,y;
    public GameObject[] drops;
    public int[] dropChances;

    public float delayPraAcharPlayer = 3f;
    public float medoEscalaZeroADez = 3f;

    public override void Start() {
        base.Start();
        int max = 0;
        // Turns dropChances into running totals from index 1 on, with index 0 kept as the lower
        // bound: {0, 10, 20} becomes {0, 10, 30}.
        for (int i = 1; i < drops.Length; i++) {
            max += dropChances[i];
            dropChances[i] = max;
        }
        StartCoroutine(UpdatePlayerLocation());
    }

    void Update () {
        Move(x,y);
        // The range is a box: the full range horizontally and half of it vertically.
        if ((transform.position.x + range >= FindObjectOfType<Player>().transform.position.x && 
            transform.position.x - range <= FindObjectOfType<Player>().transform.position.x) && 
            (transform.position.y+range/2.0f >= FindObjectOfType<Player>().transform.position.y &&
            transform.position.y-range/2.0f <= FindObjectOfType<Player>().transform.position.y)) {
            print("a");
            if (transform.Find("Skeleton").GetComponent<Animator>()) { 
                print("b");
                // Each frame in range adds one until the counter reaches 3. Both hands go off
                // first, then 1 and 3 enable the front hand and 2 the back hand.
                if (transform.Find("Skeleton").GetComponent<Animator>().GetInteger("golpe")<3) {
                    transform.Find("Skeleton").GetComponent<Animator>().SetInteger("golpe",transform.Find("Skeleton").GetComponent<Animator>().GetInteger("golpe")+1);
                    print("c");
                    transform.Find("Skeleton/Pelvis/Hip/Spine/Back Shoulder/Back Elbow/Hand").GetComponent<CircleCollider2D>().enabled = false;
		            transform.Find("Skeleton/Pelvis/Hip/Spine/Front Shoulder/Front Elbow/Hand").GetComponent<CircleCollider2D>().enabled = false;
                    if (transform.Find("Skeleton").GetComponent<Animator>().GetInteger("golpe")%2!=0) {
		                transform.Find("Skeleton/Pelvis/Hip/Spine/Front Shoulder/Front Elbow/Hand").GetComponent<CircleCollider2D>().enabled = true;
                    }
                    else if (transform.Find("Skeleton").GetComponent<Animator>().GetInteger("golpe")==2) {
		                transform.Find("Skeleton/Pelvis/Hip/Spine/Back Shoulder/Back Elbow/Hand").GetComponent<CircleCollider2D>().enabled = true;
                    }
                }
            }
        }
    }

    public override void Hurt(int damage) {
        hp-=damage;
        if (hp <= 0) {
            FindObjectOfType<Player>().AddXP(7+(int)(15f*FaseMaster.GetStageDifficulty()));
            // Drops
            int dropDice = Random.Range(0, 100);
            // With totals {0, 10, 30}, a roll of 5 spawns drops[1] and 15 spawns drops[2]. A roll
            // of 0 or above 30 spawns nothing, and drops[0] never spawns.
            for (int i = 1; i < drops.Length; i++) {
                if (dropDice <= dropChances[i] && dropDice > dropChances[i-1]) {
                    Instantiate(drops[i], transform.position, transform.rotation);
                }
            }

            Destroy(gameObject);
        }
    }


    IEnumerator UpdatePlayerLocation() {
		// An axis is set only when the player is beyond range. Inside it the last direction is
		// kept, so x and y start at 0.
		if (FindObjectOfType<Player>().transform.position.x > transform.position.x+range) {
            x = 1;
        }
		else if (FindObjectOfType<Player>().transform.position.x < transform.position.x-range) {
			x = -1;
        }
        if (FindObjectOfType<Player>().transform.position.y > transform.position.y+range) {
            y = 1;
        }
		else if (FindObjectOfType<Player>().transform.position.y < transform.position.y-range) {
			y = -1;
        }
        // Medo
		if (Mathf.Abs(FindObjectOfType<Player>().transform.position.x - transform.position.x) < 13f && Random.Range(0f, 10f) <= medoEscalaZeroADez) {
            x*=-1;
        }
		if (Mathf.Abs(FindObjectOfType<Player>().transform.position.y - transform.position.y) < 6.2f && Random.Range(0f, 10f) <= medoEscalaZeroADez) {
			y*=-1;
        }
        yield return new WaitForSeconds(delayPraAcharPlayer);
        // Starts a fresh copy, so the check repeats every delayPraAcharPlayer seconds.
        StartCoroutine(UpdatePlayerLocation());
    }
}

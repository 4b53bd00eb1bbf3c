/*
 * Gives a sky object a three-in-four chance to hide its own sprite and spawn drifting clouds at
 * random intervals instead.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Sky : MonoBehaviour
{
    public GameObject[] clouds;

    // Start is called before the first frame update
    void Start()
    {
        // Range on ints excludes the upper bound, so this yields 0 to 3; anything but 0 (3 of 4
        // outcomes) switches to clouds.
        if (Random.Range(0, 4) != 0)
        {
            gameObject.GetComponent<SpriteRenderer>().enabled = false;
            StartCoroutine(Nuvem());
        }
    }

    IEnumerator Nuvem()
    {
        GameObject cloud = Instantiate(clouds[Random.Range(0, clouds.Length)],
                                        transform.position + Vector3.up * Random.Range(0f, 0.7f) + Vector3.right * 20,
                                        transform.rotation);
        float randomScale = Random.Range(0.9f, 1.7f);
        cloud.transform.localScale = new Vector3(randomScale + Random.Range(-0.2f, 0.2f), randomScale + Random.Range(-0.2f, 0.2f), 1);
        // The cloud prefab must carry Projectile and SpriteRenderer components.
        cloud.GetComponent<Projectile>().speed += Random.Range(-0.00006f, 0.004f);
        cloud.GetComponent<SpriteRenderer>().color = new Color32(255, 255, 255, (byte)Random.Range(100, 242));

        // Integer Range waits 2 to 5 seconds, then the coroutine restarts itself.
        yield return new WaitForSeconds(Random.Range(2, 6));
        StartCoroutine(Nuvem());
    }
}

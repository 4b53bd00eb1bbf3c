/*
 * Moves its object a fixed step along a normalized direction each frame, optionally spinning it,
 * until it strays far from the camera.
 */
using UnityEngine;

public class Projectile : MonoBehaviour
{
    public float speed = 0.001f;
    public Vector3 direction = new Vector3(0, 0, 0);
    public bool spining;

    void Start()
    {
        direction.Normalize();
    }

    private void PseudoConstrutor(bool spin, Vector3 dir)
    {
        spining = spin;
        direction = dir.normalized;
    }

    void Update()
    {
        // The step is per frame and scaled by timeScale, so a timeScale of 0 stops it.
        transform.position += direction * speed * Time.timeScale;

        if (spining)
        {
            transform.Rotate(0,0, 100 * Time.deltaTime);
        }

        // Destroyed past 25 units horizontally or 17 vertically from the camera.
        if (Mathf.Abs(transform.position.x - FindObjectOfType<Camera>().transform.position.x) > 25 || Mathf.Abs(transform.position.y - FindObjectOfType<Camera>().transform.position.y) > 17)
        {
            Destroy(gameObject);
        }
    }
}

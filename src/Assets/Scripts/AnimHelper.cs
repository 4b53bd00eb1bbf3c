/*
 * Relays calls to the parent object: it picks up the nearby item, clears the pick and strike
 * animator values, turns off both hand colliders after a strike, pushes the parent body and
 * removes its own object.
 */
using UnityEngine;

public class AnimHelper : MonoBehaviour
{
    public void Pick() {
        transform.parent.GetComponent<Player>().near.GetComponent<Pickable>().Pick();
    }
    public void ResetPick() {
        gameObject.GetComponent<Animator>().SetBool("pickar", false);
    }
    // Impede jab duplo entre atual e resetGolpe (por ex., em caso de lentidão)
    public void ResetGolpe(int atual) {
        if (atual == gameObject.GetComponent<Animator>().GetInteger("golpe")) {
            gameObject.GetComponent<Animator>().SetInteger("golpe", 0);
		    transform.Find("Pelvis/Hip/Spine/Back Shoulder/Back Elbow/Hand").GetComponent<CircleCollider2D>().enabled = false;
		    transform.Find("Pelvis/Hip/Spine/Front Shoulder/Front Elbow/Hand").GetComponent<CircleCollider2D>().enabled = false;
        }
    }
    public void Impulse(float x) {
        // The impulse is multiplied by the parent's x scale, so its sign follows facing: x = 3
        // with scale -1 pushes 3 units to the left.
        transform.parent.GetComponent<Rigidbody2D>().AddForce(new Vector3(x * transform.parent.localScale.x, 0, 0), ForceMode2D.Impulse);
    }
    public void Destroy() {
        Destroy(gameObject);
    }
}

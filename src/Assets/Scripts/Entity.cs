/*
 * Base for creatures with health and speed. Move shifts the transform each frame, flips it to face
 * the direction of travel and sets the animator's move flag. Trigger hits from tagged weapons
 * become damage through Hurt. initScale is captured in Start, so overrides must call base.Start
 * before any flip. Player objects also get their arm sprites swapped and roll criticals on their
 * hits.
 */
using UnityEngine;

public class Entity : MonoBehaviour
{
    [SerializeField]
    protected int hp, hpMax, speed;

    private float initScale;
    public virtual void Start() {
        initScale = transform.localScale.x;
    }

    private void Update() {
    }

    public virtual void Hurt(int damage) {
        hp-=damage;
        if (hp <= 0) {
            // XP grows with difficulty: at 0.5 it is 7 + 7 = 14.
            FindObjectOfType<Player>().AddXP(7+(int)(15f*FaseMaster.GetStageDifficulty()));
            Destroy(gameObject);
        }
    }

    public virtual void Heal(int healed) {
        hp+=healed;
        if (hp > hpMax) {
            hp = hpMax;
        }
    }

    public int GetHP() {
		return hp;
	}

	public int GetHPMax() {
        return hpMax;
	}

    public int GetSpeed() {
        return speed;
    }

	public void SetHP(int x) {
		hp = x;
	}

	public void SetHPMax(int x) {
        hpMax = x;
	}

	public void SetSpeed(int x) {
        speed = x;
	}

    protected void Move(float x, float y) {
        // The move flag changes only in the idle or walk states, so attack animations are left
        // alone. x must exceed 0.01 and y must exceed 0.1 to count as moving.
        if (transform.Find("Skeleton") && transform.Find("Skeleton").GetComponent<Animator>()) { 
            if ( transform.Find("Skeleton").GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("idle") || 
                transform.Find("Skeleton").GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("walk")) {
                if (transform.Find("Skeleton")) { 
                    if (transform.Find("Skeleton").GetComponent<Animator>()) {
                        if (Mathf.Abs(x) > 0.01f || Mathf.Abs(y) > 0.1f) {
                            transform.Find("Skeleton").GetComponent<Animator>().SetBool("move",true);
                        }
                        else {
                            transform.Find("Skeleton").GetComponent<Animator>().SetBool("move",false);
                        }
                    }
                }
            }
        }
        // Direção do sprite
        if (x > 0) {
            // A player who turns around has velocity in the old direction zeroed, which cancels
            // knockback before the flip.
            if (gameObject.GetComponent<Rigidbody2D>() && gameObject.GetComponent<Player>() && gameObject.GetComponent<Rigidbody2D>().velocity.x < 0) {
                gameObject.GetComponent<Rigidbody2D>().velocity = Vector3.zero;
            }
            ChangeSides(0);
        }
        else if (x < 0) {
            if (gameObject.GetComponent<Rigidbody2D>() && gameObject.GetComponent<Player>() && gameObject.GetComponent<Rigidbody2D>().velocity.x > 0) {
                gameObject.GetComponent<Rigidbody2D>().velocity = Vector3.zero;
            }
            ChangeSides(1);
        }
        // speed/2 is integer division: speed 5 moves 2.6 units per second horizontally and 5.6
        // vertically.
        transform.position += new Vector3(x*((speed/2)+0.6f)*Time.deltaTime, y*(speed+0.6f)*Time.deltaTime, 0);
    }

    private void ChangeSides(int i) {
        if (i==0) {
            transform.localScale = new Vector3(initScale, transform.localScale.y, transform.localScale.z);
        }
        else {
            transform.localScale = new Vector3(initScale * -1, transform.localScale.y, transform.localScale.z);
        }
        if (gameObject.GetComponent<Player>()) {
            // Index i picks the facing variant of each pair, so i = 1 reads entries 1, 3, 5 and 7.
            transform.Find("Skeleton/Pelvis/Hip/Spine/Front Shoulder/Front Arm").GetComponent<SpriteRenderer>().sprite = FindObjectOfType<Constants>().sprite[i];
            transform.Find("Skeleton/Pelvis/Hip/Spine/Front Shoulder/Front Elbow/Front ForeArm").GetComponent<SpriteRenderer>().sprite = FindObjectOfType<Constants>().sprite[i+2];
            transform.Find("Skeleton/Pelvis/Hip/Spine/Back Shoulder/Back Arm").GetComponent<SpriteRenderer>().sprite = FindObjectOfType<Constants>().sprite[i+4];
            transform.Find("Skeleton/Pelvis/Hip/Spine/Back Shoulder/Back Elbow/Back ForeArm").GetComponent<SpriteRenderer>().sprite = FindObjectOfType<Constants>().sprite[i+6];
        }
    }

    protected void OnTriggerEnter2D(Collider2D outro) {
        if(!outro.transform.IsChildOf(transform)) {
            int damage = 0;
			if(outro.tag == "Hand" || outro.tag == "Projectile") {
                damage = 1;
                // Only unarmed and projectile hits knock back, pushing along x by seven times the
                // horizontal gap to the attacker.
                GetComponent<Rigidbody2D>().AddForce(new Vector3((transform.position.x-outro.transform.position.x) * damage * 7,0,0),ForceMode2D.Impulse);
			}
			else if (outro.tag == "Lightweapon") {
                damage = 2;
			}
			else if (outro.tag == "Longsword" || outro.tag=="Beam") {
                damage = 3;
			}
			else if (outro.tag == "Heavyweapon") {
                damage = 4;
            }
            if (outro.transform.root.GetComponent<Boss>()) {
                // The cast truncates 1 + modifier, so a modifier of 0.9 leaves damage unchanged
                // while 1.3 doubles it.
                damage *= (int) (1 + outro.transform.root.GetComponent<Boss>().GetDamageMod());
            }
            else if (outro.transform.root.GetComponent<Player>() && Random.Range(0, 40) <= outro.transform.root.GetComponent<Player>().GetPrecision()) {
                damage = damage*2+1;
                Instantiate(FindObjectOfType<Constants>().criticalText, outro.transform.position, transform.rotation);
            }
            Hurt(damage);
        }
    }
}

/*
 * Steps an object through damage sprites as weapon hits land. Once the damage passes the last
 * sprite, it destroys the object and sometimes leaves a drop.
 */
using UnityEngine;

public class Breakable : MonoBehaviour
{
    public Sprite[] sprites;
    public GameObject[] drop;
    private int atualSprite;

    private void Racha(int dano) {
        // With 4 sprites at index 1, a light weapon hit of 2 shows sprite 3, and any later hit
        // reaches 4 and breaks it.
        if (atualSprite + dano >= sprites.Length) {
            // The roll spans three times the slots, giving a one-in-three chance of a drop, split
            // evenly among the slots.
            int dropDice = Random.Range(0, drop.Length * 3);
            if (dropDice < drop.Length) {
                if (drop[dropDice]) {
                    Instantiate(drop[dropDice], transform.position, transform.rotation, transform.parent);
                }
            }
            Destroy(gameObject);
        }
        else {
            atualSprite += dano;
            GetComponentInChildren<SpriteRenderer>().sprite = sprites[atualSprite];
        }
    }

    private void OnTriggerEnter2D(Collider2D outro) {
        if (!outro.transform.IsChildOf(transform)) {
            if (outro.tag=="Hand" || outro.tag == "Projectile") {
                Racha(1);
            }
            else if (outro.tag=="Lightweapon") {
                Racha(2);
            }
            else if (outro.tag=="Longsword" || outro.tag == "Beam") {
                Racha(3);
            }
            else  if (outro.tag=="Heavyweapon") {
                Racha(4);
            }
        }
    }
}

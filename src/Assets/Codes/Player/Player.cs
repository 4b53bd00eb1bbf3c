/*
 * Reads player input each frame to pause, pick things up, walk and chain attacks, and keeps the
 * progression stats that Saver snapshots: XP, level, attribute points, feathers and stars. Input
 * acts mostly through the child Skeleton's Animator, and movement and pickup start only from its
 * idle or walk states. Gaining XP levels the player up, attribute points buy stat increases, and
 * damage that empties HP spends a phoenix feather to refill it before the death screen loads.
 * Interface is refreshed after each change.
 */
using UnityEngine;

public class Player : Entity
{
    [SerializeField]
    private int precision;
    [SerializeField]
    private int level;
    [SerializeField]
    private int xp;
    [SerializeField]
    private int xpNeeded;
    [SerializeField]
    private int ap;
    public int phoenixFeathers;
    private int fallenStarsCollected;

    /// <summary>
    /// Index 0 plays on feather revival, index 1 on level-up.
    /// </summary>
    public AudioSource[] audios;
    /// <summary>
    /// The Pickable currently in trigger range, or null; pickup needs it set.
    /// </summary>
    public GameObject near;
    /// <summary>
    /// When false, Update ignores every input, including pause.
    /// </summary>
    public bool canInput = true;

    public override void Start()
    {
        base.Start();
    }

    private void Update()
    {
        if (canInput)
        {
            //Pausa
            if (Input.GetButtonDown("Pause"))
            {
                FindObjectOfType<Interface>().Pause();
            }

            //Pegar
            if (Input.GetButtonDown("Interact") && near)
            {
                // Pickup only starts from idle or walk, so any other animator state blocks it.
                if (transform.Find("Skeleton").GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("idle") || transform.Find("Skeleton").GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("walk"))
                {
                    transform.Find("Skeleton").GetComponent<Animator>().SetBool("pickar", true);
                }
            }

            //Movimentacao
            if ((Input.GetAxis("Horizontal") != 0 || Input.GetAxis("Vertical") != 0) && (transform.Find("Skeleton").GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("idle") || transform.Find("Skeleton").GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("walk")))
            {
                Move((Input.GetAxis("Horizontal")), (Input.GetAxis("Vertical")));
            }
            else
            {
                transform.Find("Skeleton").GetComponent<Animator>().SetBool("move", false);
            }

            //Ataque
            if (Input.GetButtonDown("Fire1"))
            {
                // golpe counts combo hits from 0 to 3, and a press at 3 wraps it back to 0.
                // Example: four presses starting from 0 go 1, 2, 3, 0.
                if (transform.Find("Skeleton").GetComponent<Animator>().GetInteger("golpe") < 3)
                {
                    transform.Find("Skeleton").GetComponent<Animator>().SetBool("move", false);
                    transform.Find("Skeleton").GetComponent<Animator>().SetInteger("golpe", transform.Find("Skeleton").GetComponent<Animator>().GetInteger("golpe") + 1);
                }
                else
                {
                    transform.Find("Skeleton").GetComponent<Animator>().SetInteger("golpe", 0);
                }

                // Hit 2 arms the back hand's collider; hits 1 and 3 arm the front hand and disarm
                // the back. After wrapping to 0 neither branch runs, so the colliders keep their
                // last state.
                if (transform.Find("Skeleton").GetComponent<Animator>().GetInteger("golpe") == 2)
                {
                    transform.Find("Skeleton").GetComponent<Animator>().SetBool("move", false);
                    transform.Find("Skeleton/Pelvis/Hip/Spine/Back Shoulder/Back Elbow/Hand").GetComponent<CircleCollider2D>().enabled = true;
                }
                else if (transform.Find("Skeleton").GetComponent<Animator>().GetInteger("golpe") % 2 != 0)
                {
                    transform.Find("Skeleton").GetComponent<Animator>().SetBool("move", false);

                    transform.Find("Skeleton/Pelvis/Hip/Spine/Back Shoulder/Back Elbow/Hand").GetComponent<CircleCollider2D>().enabled = false;
                    transform.Find("Skeleton/Pelvis/Hip/Spine/Front Shoulder/Front Elbow/Hand").GetComponent<CircleCollider2D>().enabled = true;

                }
            }
        }
    }

    /// <summary>
    /// Levels up at most once per call and carries the leftover XP. Example: xp 90 and xpNeeded
    /// 100, add 20, gives xp 110, then level+1, xp 10, xpNeeded 170.
    /// </summary>
    public void AddXP(int xp2add)
    {
        xp += xp2add;
        if (xp >= xpNeeded)
        {
            level++;
            ap++;
            // Every fifth level grants a second attribute point.
            if (level % 5 == 0)
            {
                ap++;
            }
            xp -= xpNeeded;
            xpNeeded = (int)(xpNeeded * 1.7f);
            Interface.UpdateLevelText();

            SoundMaster.Play(audios[1], SoundMaster.volumeEfeitos);

        }
        Interface.UpdateXPBar();
    }

    public int GetXP()
    {
        return xp;
    }
    public int GetXPNeeded()
    {
        return xpNeeded;
    }
    public int GetAP()
    {
        return ap;
    }
    public int GetStars()
    {
        return fallenStarsCollected;
    }
    public int GetPrecision()
    {
        return precision;
    }
    public void SetXP(int x)
    {
        xp = x;
    }
    public void SetXPNeeded(int x)
    {
        xpNeeded = x;
    }
    public void SetAP(int x)
    {
        ap = x;
    }
    public void SetStars(int x)
    {
        fallenStarsCollected = x;
    }
    public void SetPrecision(int x)
    {
        precision = x;
    }
    /// <summary>
    /// Costs one AP. Without AP nothing changes and the failure sound plays at interface volume.
    /// Health raises both maximum and current HP.
    /// </summary>
    public void IncreaseAttribute(Constants.attributes atrib)
    {
        if (ap > 0)
        {
            ap--;
            switch (atrib)
            {
                case Constants.attributes.health:
                    hpMax++;
                    hp++;
                    break;
                case Constants.attributes.speed:
                    speed++;
                    break;
                case Constants.attributes.precision:
                    precision++;
                    break;
            }

            SoundMaster.Play(FindObjectOfType<Interface>().interfaceSoundEffects[1], SoundMaster.volumeEfeitos);
        }
        else
        {
            SoundMaster.Play(FindObjectOfType<Interface>().interfaceSoundEffects[2], SoundMaster.volumeInterface);
        }
    }
    public int GetLevel()
    {
        return level;
    }
    public int GetFeathers()
    {
        return phoenixFeathers;
    }
    public void SetLevel(int x)
    {
        level = x;
    }
    public void SetFeathers(int x)
    {
        phoenixFeathers = x;
    }

    /// <summary>
    /// When HP reaches 0 or below, a spare feather refills it to maximum; with none left, the
    /// DeathScreen scene loads.
    /// </summary>
    public override void Hurt(int damage)
    {
        hp -= damage;
        FindObjectOfType<Interface>().UpdateHPBars();
        if (hp <= 0)
        {
            if (phoenixFeathers > 0)
            {
                phoenixFeathers--;
                FindObjectOfType<Interface>().UpdateFeathers();
                hp = hpMax;
                SoundMaster.Play(audios[0], SoundMaster.volumeEfeitos);
            }
            else
            {
                FindObjectOfType<Interface>().LoadScene("DeathScreen");
            }
        }
    }

    public override void Heal(int healed)
    {
        base.Heal(healed);
        FindObjectOfType<Interface>().UpdateHPBars();
    }

    private void OnTriggerEnter2D(Collider2D col)
    {
        // Entity's trigger handling runs first, and then a Pickable becomes the current
        // interaction target.
        base.OnTriggerEnter2D(col);

        if (col.GetComponent<Pickable>())
        {
            near = col.gameObject;
            Interface.UpdateInteractText();
        }
    }

    private void OnTriggerExit2D(Collider2D col)
    {
        if (col.GetComponent<Pickable>())
        {
            // Leaving a Pickable clears the target and refreshes the interact prompt.
            near = null;
            Interface.UpdateInteractText();
        }
    }
}

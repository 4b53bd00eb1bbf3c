/*
 * Rolls a random boss on top of Enemy. Base health, speed and a damage modifier all grow with
 * FaseMaster's stage difficulty. A race then picks the name generator and a possible title that
 * adjusts those stats, the scale or flight. GenerateBoss must run before hp is read, because it
 * sets hp to the final hpMax. Entity reads GetDamageMod to scale hits that come from a boss.
 */
using UnityEngine;

public class Boss : Enemy
{
    private string name;
    private string title;
    private float damageMod;
    private bool flying;

    public void GenerateBoss() {
        // Casts truncate: at difficulty 1 the sum lies between 6.5 and 7.5, giving 6 or 7 health,
        // and at difficulty 0 it gives 4 or 5.
        hpMax = (int) (4f + FaseMaster.GetStageDifficulty() * 2f + Random.Range(0.5f, 1.5f));
        speed = (int) (3f + FaseMaster.GetStageDifficulty() * 1.2f + Random.Range(0.5f, 2.5f));
        // Stays a float: at difficulty 1 it lands between 1.1 and 2.1.
        damageMod = (0.1f + FaseMaster.GetStageDifficulty() + Random.Range(0f, 1f));
        // Integer Random.Range excludes the maximum, so 0, 1 and 2 pick human, orc or demon with
        // equal odds.
        int random = Random.Range(0,3);
        switch (random) { // Tipo
            case 0: // Humano
                name = NameGenerator.Imperial();
                // Only rolls 0 to 3 of these 15 grant a title. In 11 of 15 bosses title stays
                // null, and GetName returns the bare name.
                random = Random.Range(0, 15);
                switch (random) { // Titulo
                    case 0:
                        title = " the Executioner";
                        damageMod += 0.22f;
                        break;
                    case 1:
                        title = " the Quick";
                        speed += (int) (2f + FaseMaster.GetStageDifficulty() * 1.1f);
                        break;
                    case 2:
                        title = " Ironside";
                        hpMax += (int) (2f + FaseMaster.GetStageDifficulty() * 1.5f);
                        break;
                    case 3:
                        title = " the Dire";
                        hpMax += (int) (2f + FaseMaster.GetStageDifficulty() * 1.0f);
                        // Truncation keeps this penalty at 0 until difficulty reaches about 1.1,
                        // where 0.91 × 1.1 ≈ 1.0.
                        speed -= (int) (FaseMaster.GetStageDifficulty() * 0.91f);
                        damageMod += 0.05f;
                        // Adds to the current scale, so a boss at scale 1 grows to 1.05 by 1.106.
                        transform.localScale += new Vector3(0.05f, 0.106f, 0);
                        break;
                }
                break;
            case 1: // Orc
                name = NameGenerator.Orc();
                random = Random.Range(0, 15);
                switch (random) { // Titulo
                    case 0:
                        title = " the Destroyer";
                        damageMod += 0.22f;
                        break;
                    case 1:
                        title = " the Vicious";
                        speed += (int) (2f + FaseMaster.GetStageDifficulty() * 1.1f);
                        break;
                    case 2:
                        title = " the Stride";
                        hpMax += (int) (1.7f + FaseMaster.GetStageDifficulty() * 1.65f);
                        break;
                    case 3:
                        title = " the Giant";
                        hpMax += (int) (2f + FaseMaster.GetStageDifficulty() * 1.5f);
                        speed -= (int) (1f + FaseMaster.GetStageDifficulty() * 0.7f);
                        damageMod += 0.12f;
                        transform.localScale += new Vector3(0.22f, 0.26f, 0);
                        break;
                }
                break;
            case 2: // Demon
                name = NameGenerator.Demon();
                random = Random.Range(0, 15);
                switch (random) { // Titulo
                    case 0:
                        title = " the Grotesque";
                        damageMod += 0.22f;
                        break;
                    case 1:
                        title = " the Dread";
                        speed += (int) (2f + FaseMaster.GetStageDifficulty() * 1.1f);
                        break;
                    case 2:
                        title = " \"Stoneflesh\"";
                        hpMax += (int) (2f + FaseMaster.GetStageDifficulty() * 1.5f);
                        break;
                    case 3:
                        title = " the Colossus";
                        hpMax += (int) (2f + FaseMaster.GetStageDifficulty() * 1.6f);
                        speed -= (int) (1f + FaseMaster.GetStageDifficulty() * 0.79f);
                        damageMod += 0.13f;
                        transform.localScale += new Vector3(0.25f, 0.3f, 0);
                        break;
                }
                // One demon in four flies and gives up 0.09 damage modifier and 2 health for it.
                // This runs after the title bonus, so it also trims titled demons.
                if (Random.Range(0,4) == 0) {
                    flying = true;
                    damageMod -= 0.09f;
                    hpMax -= 2;
                }
                break;
        }
        // Health is filled only after every modifier, so it starts equal to the final hpMax.
        hp = hpMax;
    }
    public string GetName() {
        return name + title;
    }
    public float GetDamageMod() {
        return damageMod;
    }

    // Use this for initialization
    void Start () {
        
    }
    
    // Update is called once per frame
    void Update () {
        
    }
}

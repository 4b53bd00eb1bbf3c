/*
 * Plays the stage scene wip through the host, frame by frame or by messages sent directly, and
 * checks the stage director, camera ride, hero movement and punches, damage, drops, enemy moves,
 * healing, levelling, breakable props, clouds and projectiles. Tests that need a certain rolled
 * goal use Game.Stage, which reloads the stage until its goal text fits. Most hits come from
 * Game.Hit with weapons placed at y 100, beyond the host's 1.5-unit touch reach, so no contact
 * message mixes with the ones sent by hand. Many expected numbers rest on the hero starting at
 * level 1 with 4 of 5 HP and one feather.
 */
using System.Linq;
using Cinemachine;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class StageTests
{
    const string Interact = "/Canvas/Unpaused/InteractText", HPBars = "/Canvas/Unpaused/Canto/HPBars";

    [Fact]
    public void stage_start_sets_difficulty_goal_and_sends_enemies_beside_the_camera()
    {
        // Rerolls until the goal mentions selling plans; starting the stage lifts the difficulty
        // from Game.Load's 1 to 1.3.
        Game.Stage("plans to sell");
        Assert.Equal(1.3f, FaseMaster.GetStageDifficulty(), 4);
        Assert.Equal(Object.FindObjectOfType<FaseMaster>().GetGoal(), Game.Text(Game.Goal));
        Assert.Contains(GameObject.FindGameObjectWithTag("Boss").GetComponent<Boss>().GetName(), Game.Text(Game.Goal));

        float waited = 0;
        // Runs frames until a non-boss enemy exists, for at most 10 seconds, adding up the time
        // waited.
        for (; waited < 10 && Object.FindObjectsOfType<Enemy>().All(e => e is Boss); waited += Host.Step) Host.Frame();
        Enemy enemy = Object.FindObjectsOfType<Enemy>().Single(e => !(e is Boss));
        // The lower bound is 4.7 − 1.3 / 1.9 ≈ 4.016 s; the upper 4.1 allows for the wait being
        // counted in frames of 1/30 s.
        Assert.InRange(waited, 4.7f - 1.3f / 1.9f, 4.1f);
        // The enemy appears about 12 units to one side of the camera, within 0.1.
        Assert.InRange(Mathf.Abs(enemy.transform.position.x - Object.FindObjectOfType<Camera>().transform.position.x), 11.9f, 12.1f);

        Game.Load("wip", 20f); // so hard that the difficulty outweighs the whole spawn time
        // At difficulty 20 the same sum goes negative, 4.7 − 20 / 1.9 ≈ −5.8, yet 1.5 seconds
        // bring exactly one regular enemy.
        Host.Run(1.5f);
        Assert.Single(Object.FindObjectsOfType<Enemy>(), e => !(e is Boss));
    }

    [Fact]
    public void continuous_ride_ends_in_the_boss_fight_with_its_health_bar()
    {
        Game.Stage("plans to sell");
        Game.Hero.transform.position = new Vector3(-1000, 0, 0); // out of the enemies' way
        var dolly = Object.FindObjectOfType<CinemachineTrackedDolly>();
        float start = dolly.m_PathPosition;
        // In this mode the dolly moves forward each frame on its own, with the hero far away.
        Host.Frame();
        Assert.True(dolly.m_PathPosition > start);

        GameObject health = GameObject.Find("/Canvas/Unpaused/Goal/BossHealth");
        // Up to 30 seconds, 900 frames, for the ride to end and the boss health bar to appear.
        for (int i = 0; i < 30 / Host.Step && !health.active; i++) Host.Frame();
        var boss = GameObject.FindGameObjectWithTag("Boss").GetComponent<Boss>();
        // Once the bar shows, the dolly is at or past the path's end, the goal text is only the
        // boss's name, and the slider mirrors its HP.
        Assert.True(dolly.m_PathPosition >= Object.FindObjectOfType<CinemachinePathBase>().PathLength);
        Assert.Equal(boss.GetName(), Game.Text(Game.Goal));
        Assert.Equal(boss.GetHPMax(), health.GetComponent<Slider>().maxValue);
        Assert.Equal(boss.GetHP(), health.GetComponent<Slider>().value);
    }

    [Fact]
    public void a_stage_that_is_not_continuous_follows_the_hero_only_when_he_is_far()
    {
        Game.Stage("Make your way");
        var dolly = Object.FindObjectOfType<CinemachineTrackedDolly>();
        float start = dolly.m_PathPosition;
        // With the hero 5 units right of the start, the dolly moves toward him.
        Game.Hero.transform.position = new Vector3(5, 0, 0);
        Host.Frame();
        Assert.True(dolly.m_PathPosition > start);
        start = dolly.m_PathPosition;
        // Adding 10 to z undoes the camera's −10, so the hero stands 1 unit right of the camera at
        // z 0, near enough that the dolly stays put.
        Game.Hero.transform.position = Object.FindObjectOfType<Camera>().transform.position + new Vector3(1, 0, 10);
        Host.Frame();
        Assert.Equal(start, dolly.m_PathPosition);
    }

    [Fact]
    public void walking_moves_flips_and_stops_while_punching_or_paused()
    {
        Game.Load("wip");
        Player hero = Game.Hero;
        Input.SetAxis("Horizontal", 1);
        Host.Frame();
        // 5 / 2 is integer division, so it gives 2, and the expected step is 2.6 × 1/30 ≈ 0.0867
        // units.
        Assert.Equal((5 / 2 + 0.6f) * Host.Step, hero.transform.position.x, 4);
        Assert.True(Game.Skeleton(hero).GetBool("move"));

        Input.SetAxis("Horizontal", -1);
        Host.Frame();
        // Walking left flips the hero through a negative x scale and gives the front arm
        // Constants.sprite[1].
        Assert.True(hero.transform.localScale.x < 0);
        Assert.Same(Object.FindObjectOfType<Constants>().sprite[1],
            hero.transform.Find("Skeleton/Pelvis/Hip/Spine/Front Shoulder/Front Arm").GetComponent<SpriteRenderer>().sprite);

        float x = hero.transform.position.x;
        // The state set by hand lasts through the scripts' update, since the host recomputes
        // animator states only after Engine.Frame; walking must stop.
        Game.Skeleton(hero).state = "golpe1";
        Input.SetAxis("Horizontal", 1);
        Host.Frame();
        Game.Ui.Pause();
        // Input is cleared after each frame, so the axis is set again; while paused the hero must
        // still not move.
        Input.SetAxis("Horizontal", 1);
        Host.Frame();
        Assert.Equal(x, hero.transform.position.x);
    }

    [Fact]
    public void punch_combo_steps_hands_and_ignores_a_stale_reset()
    {
        Game.Load("wip");
        Player hero = Game.Hero;
        Animator skeleton = Game.Skeleton(hero);
        var steps = new int[4];
        // Each Fire1 frame steps golpe 1, 2, 3, then 0; the state changes every frame, so the
        // host's 0.3 s clip timer restarts and no ResetGolpe arrives on its own.
        for (int i = 0; i < 4; i++)
        {
            Input.PressButton("Fire1");
            Host.Frame();
            steps[i] = skeleton.GetInteger("golpe");
            // The first punch uses the front hand only; the second turns the back hand on.
            if (i == 0) Assert.True(Game.Hand(hero).enabled && !Game.Hand(hero, "Back").enabled);
            if (i == 1) Assert.True(Game.Hand(hero, "Back").enabled);
        }
        Assert.Equal(new[] { 1, 2, 3, 0 }, steps);

        Input.PressButton("Fire1");
        Host.Frame();
        // A reset for punch 2 while punch 1 plays is stale and changes nothing; the matching reset
        // ends the combo and turns both hands off.
        skeleton.gameObject.SendMessage("ResetGolpe", 2);
        Assert.Equal(1, skeleton.GetInteger("golpe"));
        skeleton.gameObject.SendMessage("ResetGolpe", 1);
        Assert.Equal(0, skeleton.GetInteger("golpe"));
        Assert.False(Game.Hand(hero).enabled || Game.Hand(hero, "Back").enabled);

        // Impulse goes through the stub's AddForce, which adds the force straight to velocity, so
        // 2 times the facing sign is expected.
        skeleton.gameObject.SendMessage("Impulse", 2f);
        Assert.Equal(2f * hero.transform.localScale.x, hero.GetComponent<Rigidbody2D>().velocity.x);
    }

    [Fact]
    public void damage_follows_the_tag_and_hands_push_back()
    {
        Game.Load("wip");
        Enemy enemy = Game.Enemy();
        // With HP 100 the enemy at x 5 lives through all six hits.
        enemy.SetHP(100);
        foreach (var (tag, damage) in new[] { ("Hand", 1), ("Projectile", 1), ("Lightweapon", 2), ("Longsword", 3), ("Beam", 3), ("Heavyweapon", 4) })
        {
            int hp = enemy.GetHP();
            Game.Hit(enemy, Game.Weapon(tag));
            Assert.Equal(hp - damage, enemy.GetHP());
        }
        // The hits leave the enemy moving right, away from the weapons' x of 0.
        Assert.True(enemy.GetComponent<Rigidbody2D>().velocity.x > 0);
    }

    [Fact]
    public void hero_hits_are_critical_by_precision_a_boss_hits_by_its_mod_and_no_one_hurts_himself()
    {
        Game.Load("wip");
        Player hero = Game.Hero;
        Enemy enemy = Game.Enemy();
        enemy.SetHP(100);
        // Precision 40 makes the hand hit critical: 3 damage instead of 1, and a CriticalText
        // object appears.
        hero.SetPrecision(40);
        Game.Hit(enemy, Game.Hand(hero));
        Assert.Equal(97, enemy.GetHP());
        Assert.NotNull(GameObject.Find("CriticalText"));
        // Precision −1 gives a plain hit of 1.
        hero.SetPrecision(-1);
        Game.Hit(enemy, Game.Hand(hero));
        Assert.Equal(96, enemy.GetHP());

        var boss = new GameObject().AddComponent<Boss>();
        boss.GenerateBoss();
        Game.Hit(enemy, Scenes.Trigger(Scenes.Obj("Hand", boss.gameObject), "Hand").GetComponent<Collider2D>());
        // A boss's hand deals (int)(1 + damage mod); with the mod between 1.01 and 2.5, that is 2
        // or 3.
        Assert.Equal(96 - (int)(1 + boss.GetDamageMod()), enemy.GetHP());

        // The hero's own hand does not hurt him, so HP stays at its starting 4.
        Game.Hit(hero, Game.Hand(hero));
        Assert.Equal(4, hero.GetHP());
    }

    [Fact]
    public void a_defeated_enemy_gives_xp_rolls_its_drop_and_is_destroyed()
    {
        Game.Load("wip");
        // A large XP need keeps both kills' XP from being spent on a level-up.
        Game.Hero.SetXPNeeded(1000);
        Enemy sure = Game.Enemy(), never = Game.Enemy(8);
        sure.dropChances = new[] { -1, 100, 0 };
        never.dropChances = new[] { 0, 0, 0 };
        Host.Frame();
        // Counts the pickables already there, so only drops from these two kills add to the total.
        int items = Object.FindObjectsOfType<Pickable>().Length;
        foreach (Enemy enemy in new[] { sure, never })
        {
            enemy.SetHP(1);
            // Lightweapon's 2 damage beats 1 HP, and the enemy is destroyed at once, as the false
            // check on the Unity object shows.
            Game.Hit(enemy, Game.Weapon("Lightweapon"));
            Assert.False(enemy);
        }
        // Each kill gives 7 + (int)(15 × 1.3) = 7 + 19 = 26 XP, so 52 for both.
        Assert.Equal(2 * (7 + (int)(15f * 1.3f)), Game.Hero.GetXP());
        // Only the enemy with a chance of 100 adds an item.
        Assert.Equal(items + 1, Object.FindObjectsOfType<Pickable>().Length);
    }

    [Fact]
    public void enemies_head_for_the_hero_flee_on_fear_and_punch_in_range()
    {
        Game.Load("wip");
        Enemy brave = Game.Enemy(5), scared = Game.Enemy(-5), close = Game.Enemy(0.5f);
        // With fear −1, brave and close head for the hero at x 0; with fear 10, scared runs away,
        // further left.
        brave.medoEscalaZeroADez = close.medoEscalaZeroADez = -1;
        scared.medoEscalaZeroADez = 10;
        Host.Frame();
        Assert.True(brave.transform.position.x < 5);
        Assert.True(scared.transform.position.x < -5);
        // Within half a unit, the enemy punches at once: golpe 1 with its front hand on.
        Assert.Equal(1, Game.Skeleton(close).GetInteger("golpe"));
        Assert.True(Game.Hand(close).enabled);

        Game.Hero.transform.position = new Vector3(30, 0, 0);
        // After delayPraAcharPlayer plus a margin, brave has found the hero at x 30 and walks
        // right toward him.
        Host.Run(brave.delayPraAcharPlayer + 0.2f);
        float x = brave.transform.position.x;
        Host.Frame();
        Assert.True(brave.transform.position.x > x);
    }

    [Fact]
    public void hurt_hero_redraws_hp_spends_a_feather_then_dies()
    {
        Game.Load("wip");
        Player hero = Game.Hero;
        Collider2D fist = Game.Hand(Game.Enemy());
        Game.Hit(hero, fist);
        // An enemy's hand deals 1, so HP goes from 4 to 3 and the HUD shows three full and two
        // empty bars.
        Assert.Equal(3, hero.GetHP());
        Assert.Equal((3, 2), (Game.Count(HPBars, "HP"), Game.Count(HPBars, "NHP")));

        hero.SetHP(1);
        // A lethal hit spends the one feather: HP back to the full 5, no feather left or shown,
        // sound 0 played, no scene requested.
        Game.Hit(hero, fist);
        Assert.Equal((5, 0, 0), (hero.GetHP(), hero.GetFeathers(), Game.Count("/Canvas/Unpaused/Canto/Penas")));
        Assert.True(hero.audios[0].isPlaying);
        Assert.Null(SceneManager.sceneToLoad);
        hero.SetHP(1);
        // With no feather left, the lethal hit requests the death screen.
        Game.Hit(hero, fist);
        Assert.Equal("DeathScreen", SceneManager.sceneToLoad);
    }

    [Fact]
    public void picking_up_a_fruit_shows_it_heals_gives_xp_and_removes_it()
    {
        Game.Load("wip");
        Player hero = Game.Hero;
        GameObject fruit = GameObject.Find("Fruit");
        // Standing on the fruit shows the pick prompt; stepping away clears it.
        hero.transform.position = fruit.transform.position;
        Host.Frame();
        Assert.Equal("Press 'E' to pick\n<b>Fruit</b>", Game.Text(Interact));
        hero.transform.position = new Vector3(0, 0, 0);
        Host.Frame();
        Assert.Equal("", Game.Text(Interact));
        hero.transform.position = fruit.transform.position;
        Host.Frame();

        // Interact sets pickar, and the host sends Pick after the 0.3 s pick clip, so 0.5 s is
        // enough for the fruit to go.
        Input.PressButton("Interact");
        Host.Frame();
        Assert.True(Game.Skeleton(hero).GetBool("pickar"));
        Host.Run(0.5f);
        Assert.False(fruit);
        // The fruit healed 1 (4 to 5), gave 1 XP and cleared the prompt.
        Assert.Equal((5, 1, ""), (hero.GetHP(), hero.GetXP(), Game.Text(Interact)));
    }

    [Fact]
    public void chicken_heals_two_up_to_max_and_a_feather_adds_one()
    {
        Game.Load("wip");
        Player hero = Game.Hero;
        // The chicken comes from a crate's drop list and the feather from the enemy's third drop;
        // each one is set as near and picked by message.
        GameObject chicken = Object.FindObjectOfType<Breakable>().drop[0];
        GameObject feather = Object.FindObjectOfType<FaseMaster>().enemies[0].GetComponent<Enemy>().drops[2];
        foreach (GameObject item in new[] { chicken, feather })
        {
            hero.near = Object.Instantiate(item, new Vector3(0, 50, 0), Quaternion.identity);
            Game.Skeleton(hero).gameObject.SendMessage("Pick");
        }
        // The chicken's heal of 2 stops at max 5; XP 3 is from both items, and feathers go from 1
        // to 2.
        Assert.Equal((5, 3, 2), (hero.GetHP(), hero.GetXP(), hero.GetFeathers()));
    }

    [Fact]
    public void levels_up_with_ap_on_fifth_levels_and_the_hud_follows()
    {
        Game.Load("wip");
        Player hero = Game.Hero;
        const string level = "/Canvas/Unpaused/Canto/Level/LvlText";
        Assert.Equal(("1", 5, 1), (Game.Text(level), Game.Count(HPBars), Game.Count("/Canvas/Unpaused/Canto/Penas")));
        var bar = GameObject.Find("/Canvas/Unpaused/Canto/XP/Fundo/Progress").GetComponent<RectTransform>();
        Vector2 before = bar.offsetMin;

        // 12 XP against the 10 needed at level 1 leaves 2 and raises the need to 17, with one AP
        // and the level sound.
        hero.AddXP(12);
        Assert.Equal((2, 1, 2, 17, "2"), (hero.GetLevel(), hero.GetAP(), hero.GetXP(), hero.GetXPNeeded(), Game.Text(level)));
        Assert.True(hero.audios[1].isPlaying);
        Assert.NotEqual(before, bar.offsetMin);

        // From level 4, 2 + 17 XP passes the 17 needed and reaches level 5, which gives 2 AP at
        // once, 1 to 3.
        hero.SetLevel(4);
        hero.AddXP(17);
        Assert.Equal((5, 3), (hero.GetLevel(), hero.GetAP()));
    }

    [Fact]
    public void props_crack_by_the_tag_then_break_and_may_drop()
    {
        Game.Load("wip");
        var crate = Object.FindObjectOfType<Breakable>();
        foreach (var (tag, step) in new[] { ("Hand", 1), ("Projectile", 1), ("Lightweapon", 2), ("Longsword", 3), ("Beam", 3) })
        {
            // Each fresh copy takes one hit, and its sprite index equals that tag's damage.
            var copy = Object.Instantiate(crate.gameObject, new Vector3(-3, 20, 0), Quaternion.identity).GetComponent<Breakable>();
            Game.Hit(copy, Game.Weapon(tag));
            Assert.Same(copy.sprites[step], copy.GetComponentInChildren<SpriteRenderer>().sprite);
        }
        // The original takes 1 + 2 = 3 and stands; one more point breaks it, and it drops at most
        // one chicken.
        Game.Hit(crate, Game.Weapon("Hand"));
        Game.Hit(crate, Game.Weapon("Lightweapon"));
        Assert.True(crate);
        Game.Hit(crate, Game.Weapon("Hand"));
        Assert.False(crate);
        Assert.InRange(Object.FindObjectsOfType<Pickable>().Count(p => p.GetType() == Constants.pickables.Chicken), 0, 1);
    }

    [Fact]
    public void hidden_skies_send_clouds_and_projectiles_move_spin_and_go()
    {
        Game.Load("wip");
        GameObject sky = Object.FindObjectOfType<Sky>().gameObject;
        // The sky starts shown, then is copied 20 times, stacked 0.01 apart.
        sky.GetComponent<SpriteRenderer>().enabled = true;
        var skies = Enumerable.Range(1, 20).Select(i => Object.Instantiate(sky, new Vector3(0, i * 0.01f, 0), Quaternion.identity)).ToList();
        Host.Frame();
        // After one frame some skies are hidden, and each hidden one has launched exactly one
        // cloud, still at its start 20 units right.
        int hidden = skies.Count(s => !s.GetComponent<SpriteRenderer>().enabled);
        Assert.InRange(hidden, 1, 20);
        Assert.Equal(hidden, Object.FindObjectsOfType<Projectile>().Count(c => c.transform.position.x == 20f)); // new, 20 units right
        Assert.All(Object.FindObjectsOfType<Projectile>(), c => Assert.InRange(c.GetComponent<SpriteRenderer>().color.a, 100 / 255f, 242 / 255f));

        // Direction (3, 4) normalised is (0.6, 0.8); at speed 0.5 per frame the shot is at (0.3,
        // 0.4) after one frame.
        var shot = Scenes.Obj("Shot").AddComponent<Projectile>();
        (shot.direction, shot.speed, shot.spining) = (new Vector3(3, 4, 0), 0.5f, true);
        Host.Frame();
        Assert.Equal(0.3f, shot.transform.position.x, 4);
        Assert.Equal(0.4f, shot.transform.position.y, 4);
        Assert.True(shot.transform.rotation.eulerAngles.z > 0);
        // 26 units right of the camera is past the host's view box of 9 units each side, and the
        // shot is gone after the frame.
        shot.transform.position = Object.FindObjectOfType<Camera>().transform.position + new Vector3(26, 0, 0);
        Host.Frame();
        Assert.False(shot);
    }
}

/*
 * Drives one scripted play session from the title screen to the boss section. Each step sets input
 * or calls an Interface method, advances the game with Host.Frame, and prints a status line. Until
 * repeats an input callback and a frame until a condition holds or a minute of frames runs out,
 * and Fight is the callback that steers toward and punches the nearest non-boss Enemy. Ui and Hero
 * look their object up again on every call, because a scene load through Host replaces every
 * object.
 */
using System;
using System.IO;
using System.Linq;
using Cinemachine;
using UnityEngine;
using UnityEngine.UI;

// One recorded session, from the title to the boss fight, doing Unity's part (Host) and the player's input.
public static class Program
{
    public static void Main()
    {
        // Each run writes under its own new temporary directory, and the fixed seed repeats the
        // same Random draws from run to run.
        Application.persistentDataPath = Directory.CreateTempSubdirectory("mitevan").FullName;
        UnityEngine.Random.InitState(12);

        Host.Load("TitleScreen");
        // The first frame sends Awake and Start to the objects that the scene build just created,
        // before any Interface method is called on them.
        Host.Frame();
        Print("title");
        Ui().NewGame(GameObject.Find("Confirmation"));
        Host.Frame();
        Print("new game");
        GameObject.Find("DifficultySlider").GetComponent<Slider>().value = 1f;
        Ui().ConfirmCharCreation();
        // Two frames are needed: when a frame ends with a scene requested, Host.Frame loads it
        // then, and only the following frame sends Awake and Start to the new objects.
        Host.Frame();
        Host.Frame();
        Print("stage start");

        // The axis is set again before every frame because Engine.Frame clears the input at the
        // end of each one.
        Until(() => Hero().near, () => Input.SetAxis("Horizontal", 1));
        Print("at the fruit");
        Input.PressButton("Interact");
        Until(() => !Hero().near, () => { });
        Print("fruit picked");

        int level = Hero().GetLevel();
        Until(() => Hero().GetLevel() > level, Fight);
        Print("enemy down");

        Input.PressButton("Pause");
        Host.Frame();
        Ui().UpdateCharacterTab();
        Ui().IncreasePlayerAttribute((int)Constants.attributes.health);
        Print("paused, +1 health");
        Ui().Pause();
        Host.Frame();
        Print("resumed");
        Ui().SaveGame();
        Print("saved");

        var path = UnityEngine.Object.FindObjectOfType<CinemachinePathBase>();
        // && binds tighter than ||, so this stops on a scene change, on a shown boss health bar,
        // or on no Boss-tagged object together with the dolly at the path's end. The scene test
        // comes first, so the Find on the wip Canvas path is not reached once that Canvas is gone.
        Until(() => Host.Scene != "wip" || GameObject.Find("/Canvas/Unpaused/Goal/BossHealth").active || !GameObject.FindGameObjectWithTag("Boss")
            && UnityEngine.Object.FindObjectOfType<CinemachineTrackedDolly>().m_PathPosition >= path.PathLength, Fight);
        Print("camera ride over");
    }

    static Interface Ui() => UnityEngine.Object.FindObjectOfType<Interface>();
    static Player Hero() => UnityEngine.Object.FindObjectOfType<Player>();

    // Frames with the given input until the condition holds (a minute at most).
    static void Until(Func<bool> done, Action input)
    {
        // 60 / Step is 1800 frames, one minute at 30 frames a second; if that runs out, the
        // session goes on without an error.
        for (int frames = 0; !done() && frames < 60 / Host.Step; frames++)
        {
            input();
            Host.Frame();
        }
    }

    // The player's hands: walk up to the nearest enemy, punch it when close.
    static void Fight()
    {
        Vector3 hero = Hero().transform.position;
        // Only the horizontal gap ranks enemies, so an enemy far above or below can still be
        // chosen over one that is closer.
        var enemy = UnityEngine.Object.FindObjectsOfType<Enemy>().Where(e => !(e is Boss))
            .OrderBy(e => Mathf.Abs(e.transform.position.x - hero.x)).FirstOrDefault();
        if (!enemy) return;
        float dx = enemy.transform.position.x - hero.x, dy = enemy.transform.position.y - hero.y;
        // The move and punch ranges overlap: at dx = 1.3 the hero still walks and may punch in the
        // same frame, while at dx = 1.1 it only punches.
        if (Mathf.Abs(dx) > 1.2f) Input.SetAxis("Horizontal", Math.Sign(dx));
        if (Mathf.Abs(dy) > 0.5f) Input.SetAxis("Vertical", Math.Sign(dy));
        // A punch is pressed only while the hero's skeleton is idle, so there is no new press
        // while a punch or pick clip is still playing.
        if (Mathf.Abs(dx) < 1.4f && Mathf.Abs(dy) < 1f && Hero().transform.Find("Skeleton").GetComponent<Animator>().state == "idle")
            Input.PressButton("Fire1");
    }

    static void Print(string step)
    {
        var hero = Hero();
        // A missing object gives an empty string rather than an exception.
        string Shown(string path) => GameObject.Find(path)?.GetComponent<Text>().text ?? "";
        Console.WriteLine(hero == null ? $"{step,-17} | scene {Host.Scene}" :
            $"{step,-17} | scene {Host.Scene} | HP {hero.GetHP()}/{hero.GetHPMax()} | level {hero.GetLevel()} | XP {hero.GetXP()}/{hero.GetXPNeeded()}"
            + $" | AP {hero.GetAP()} | goal \"{Shown("/Canvas/Unpaused/Goal/Text")}\" | interact \"{Shown("/Canvas/Unpaused/InteractText").Replace("\n", " ")}\"");
    }
}

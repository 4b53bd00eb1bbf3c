using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// The example's scenes and host, as the tests start them: a fresh save folder, time running, one frame played.
static class Game
{
    public const string Goal = "/Canvas/Unpaused/Goal/Text";

    public static void Load(string scene, float difficulty = 1f)
    {
        Time.timeScale = 1f;
        // A new temp folder on each load, so a save left by another test never counts as an
        // existing one.
        Application.persistentDataPath = Directory.CreateTempSubdirectory("mitevan-test").FullName;
        FaseMaster.SetStageDifficulty(difficulty);
        Host.Load(scene);
        Host.Frame();
    }

    // A stage whose rolled mode gives a goal sentence with these words.
    public static void Stage(string goal)
    {
        // The first load always happens; loading repeats until the goal has the words, at most 200
        // times, and after that the last stage is kept and the caller's asserts fail.
        for (int tries = 0; tries < 200 && (tries == 0 || !Text(Goal).Contains(goal)); tries++) Load("wip");
    }

    public static Player Hero => Object.FindObjectOfType<Player>();
    public static Interface Ui => Object.FindObjectOfType<Interface>();
    public static string Text(string path) => GameObject.Find(path).GetComponent<Text>().text;
    public static Animator Skeleton(Component body) => body.transform.Find("Skeleton").GetComponent<Animator>();
    public static Collider2D Hand(Component body, string side = "Front") =>
        body.transform.Find("Skeleton/Pelvis/Hip/Spine/" + side + " Shoulder/" + side + " Elbow/Hand").GetComponent<CircleCollider2D>();
    public static int Count(string path, string name = null) =>
        GameObject.Find(path).transform.Cast<Transform>().Count(t => name == null || t.gameObject.name == name);

    // An enemy from the stage's own list, placed beside the hero.
    public static Enemy Enemy(float x = 5f) =>
        Object.Instantiate(Object.FindObjectOfType<FaseMaster>().enemies[0], new Vector3(x, 0, 0), Quaternion.identity).GetComponent<Enemy>();

    // A weapon's collider with this tag, as the host hands it to OnTriggerEnter2D.
    public static Collider2D Weapon(string tag)
    {
        GameObject weapon = Scenes.Trigger(Scenes.Obj(tag), tag);
        weapon.transform.position = new Vector3(0, 100, 0);
        return weapon.GetComponent<Collider2D>();
    }
    public static void Hit(Component target, Collider2D by) => target.gameObject.SendMessage("OnTriggerEnter2D", by);
}

/*
 * Builds each scene that the scripts load by name: Build dispatches on the name, and a name it
 * does not know leaves the scene that Host.Load has just cleared empty. Obj, Path and Trigger make
 * the hierarchy, and Set fills non-public fields by reflection. Objects passed through
 * Engine.Prefab leave the scene and exist only as templates for Instantiate. Canvas, Hero, Enemy
 * and Body are shared by several scenes, so any change to them reaches each scene that calls them.
 */
using System.Linq;
using System.Reflection;
using Cinemachine;
using UnityEngine;
using UnityEngine.UI;

// Unity's part: the scenes that the scripts load by name, built in code with just the objects, names, tags,
// components and field values that the scripts look up. Art is blank sprites.
public static class Scenes
{
    public static void Build(string scene)
    {
        switch (scene)
        {
            case "TitleScreen": TitleScreen(); break;
            case "CharacterCreation": CharacterCreation(); break;
            case "wip": Stage(); break;
            // The death screen gets only a Canvas with its Interface and sounds, without the HUD.
            case "DeathScreen": Canvas(false); break;
            case "Credits": Credits(); break;
        }
    }

    static void TitleScreen()
    {
        GameObject canvas = Canvas(false);
        Button("NewGame", canvas);
        Button("Continue", canvas);
        // The Confirmation object starts inactive; GameObject.Find in these stubs still returns
        // inactive objects, which Program's NewGame call depends on.
        Obj("Confirmation", canvas).SetActive(false);
        GameObject options = Obj("Options", canvas);
        options.AddComponent<SoundMaster>();
        // Each volume slider starts at 1.
        foreach (string slider in new[] { "Master", "Volume_Music", "Volume_Effects Ingame", "Volume_Effects Interface", "Volume_Projectiles", "Volume_Dialogue Digitation" })
            Obj(slider, options).AddComponent<Slider>().value = 1f;
        Obj("Fullscreen", options).AddComponent<Toggle>();
        Obj("Resolution", options).AddComponent<Dropdown>();
        Music();
    }

    static void CharacterCreation()
    {
        Canvas(false);
        // With maxValue 3, the value of 1 that Program sets lies inside the slider's range.
        Obj("DifficultySlider").AddComponent<Slider>().maxValue = 3f;
        Hero();
    }

    static void Stage()
    {
        GameObject canvas = Canvas(true);
        var constants = Obj("Constants").AddComponent<Constants>();
        constants.sprite = Enumerable.Range(0, 8).Select(i => new Sprite()).ToArray();
        // Engine.Prefab takes the object out of the scene, but it stays the same object, so the
        // Text added next is part of every copy.
        constants.criticalText = Engine.Prefab(new GameObject("CriticalText"));
        constants.criticalText.AddComponent<Text>().text = "Critical!";
        Hero();

        GameObject camera = Obj("Camera");
        camera.AddComponent<Camera>();
        var master = camera.AddComponent<FaseMaster>();
        // cameraSpeed is set through Set, which also reaches non-public fields declared on base
        // types.
        Set(master, "cameraSpeed", 1f);
        // Enemy() returns a prefab, so the stage starts with no enemy in it; an enemy exists only
        // once this template is instantiated.
        master.enemies = new[] { Enemy() };
        // The dolly sits on the virtual camera's own object, which is where
        // GetCinemachineComponent, a plain GetComponent in the stub, looks for it. Host.Ride reads
        // its position.
        Obj("CM vcam1").AddComponent<CinemachineVirtualCamera>().gameObject.AddComponent<CinemachineTrackedDolly>();
        // Program's final loop waits until the dolly's position reaches this length of 20.
        Obj("DollyTrack").AddComponent<CinemachinePathBase>().PathLength = 20f;

        // The hero's body stays at the origin, so the fruit lies 3 units to its right, which is
        // the way Program walks to reach it.
        Item(Constants.pickables.Fruit, false).transform.position = new Vector3(3, 0, 0);
        // The crate is placed at x = -3, on the side opposite the fruit.
        GameObject crate = Trigger(Obj("Crate"), "Untagged");
        crate.transform.position = new Vector3(-3, 0, 0);
        var breakable = crate.AddComponent<Breakable>();
        breakable.sprites = Enumerable.Range(0, 4).Select(i => new Sprite()).ToArray();
        // The chicken is a prefab, so it appears only when the drop is instantiated.
        breakable.drop = new[] { Item(Constants.pickables.Chicken, true) };
        Obj("Sprite", crate).AddComponent<SpriteRenderer>();

        GameObject sky = Obj("Sky");
        sky.AddComponent<SpriteRenderer>();
        // The cloud is a template: a Projectile with direction (-1, 0, 0) and speed 0.01, which
        // the Sky gets in its clouds array.
        GameObject cloud = Engine.Prefab(new GameObject("Cloud"));
        cloud.AddComponent<SpriteRenderer>();
        var drift = cloud.AddComponent<Projectile>();
        drift.direction = new Vector3(-1, 0, 0);
        drift.speed = 0.01f;
        sky.AddComponent<Sky>().clouds = new[] { cloud };
        Music();
    }

    static void Credits()
    {
        Obj("Camera").AddComponent<Camera>();
        GameObject roll = Obj("Roll");
        roll.AddComponent<SpriteRenderer>();
        roll.AddComponent<CreditsRoll>().credits = true;
    }

    // The Canvas with the Interface, its HUD, pause menu and character tab, and the dialogue box.
    static GameObject Canvas(bool hud)
    {
        GameObject canvas = Obj("Canvas");
        var ui = canvas.AddComponent<Interface>();
        ui.starters = hud;
        ui.interfaceSoundEffects = Sounds(canvas, "Hover", "Attribute", "Error");
        // The screens without a HUD stop here, so none of the pause, HUD or dialogue objects below
        // exist in them.
        if (!hud) return canvas;
        ui.prefabs = new[] { Icon("HP"), Icon("NHP"), Icon("Feather") };
        ui.unpause = Obj("Unpaused", canvas);
        ui.pause = Obj("Pause", canvas);
        // The pause menu starts hidden, and its children below are still created under it.
        ui.pause.SetActive(false);
        Path(ui.unpause, "Goal/Text").AddComponent<Text>();
        // The boss health bar starts inactive; Program's last loop reads its active flag to tell
        // when the boss fight has begun.
        Path(ui.unpause, "Goal/BossHealth").AddComponent<Slider>().gameObject.SetActive(false);
        Path(ui.unpause, "InteractText").AddComponent<Text>();
        Path(ui.unpause, "Canto/HPBars");
        Path(ui.unpause, "Canto/Penas");
        Path(ui.unpause, "Canto/XP/Fundo/Progress").AddComponent<RectTransform>().sizeDelta = new Vector2(100, 10);
        Path(ui.unpause, "Canto/Level/LvlText").AddComponent<Text>();
        GameObject tab = Path(ui.pause, "Display/CharacterMenu");
        foreach (string text in new[] { "LevelText2", "APText", "HealthBox/Number", "SpeedBox/Number", "PrecisionBox/Number", "StarsText" })
            Path(tab, text).AddComponent<Text>();
        Path(tab, "XPSlider").AddComponent<Slider>();

        GameObject box = Obj("DialogueBox", canvas);
        box.AddComponent<Image>();
        var dialogue = box.AddComponent<DialogueMaster>();
        dialogue.speakerText = Obj("Speaker", box).AddComponent<Text>();
        dialogue.repertoireText = Obj("Speech", box).AddComponent<Text>();
        return canvas;
    }

    // The hero: a body with a skeleton whose hands punch.
    static void Hero()
    {
        GameObject hero = Body("Player");
        var player = hero.AddComponent<Player>();
        // The hero starts below its maximum, with 4 of 5 HP.
        player.SetHPMax(5);
        player.SetHP(4);
        player.SetSpeed(5);
        player.SetPrecision(3);
        player.SetLevel(1);
        player.SetXPNeeded(10);
        player.SetFeathers(1);
        player.audios = Sounds(hero, "Revive", "LevelUp");
    }

    static GameObject Enemy()
    {
        // Body builds the object inside the scene; Prefab then takes it out, and the components
        // added afterwards still belong to the template.
        GameObject body = Engine.Prefab(Body("Enemy"));
        var enemy = body.AddComponent<Enemy>();
        enemy.SetHPMax(2);
        enemy.SetHP(2);
        enemy.SetSpeed(3);
        enemy.range = 1f;
        // drops and dropChances pair up by index: null with 0, Fruit with 30, and PhoenixFeather
        // with 10.
        enemy.drops = new[] { null, Item(Constants.pickables.Fruit, true), Item(Constants.pickables.PhoenixFeather, true) };
        enemy.dropChances = new[] { 0, 30, 10 };
        return body;
    }

    static GameObject Body(string name)
    {
        GameObject body = Obj(name);
        body.AddComponent<Rigidbody2D>();
        // The Rigidbody2D marks the root as a body, so Host.Touch also forwards the hands' trigger
        // messages to it.
        body.AddComponent<Collider2D>();
        GameObject skeleton = Obj("Skeleton", body);
        skeleton.AddComponent<Animator>();
        skeleton.AddComponent<AnimHelper>();
        foreach (string side in new[] { "Front", "Back" })
        {
            // Path reuses children that already exist: "Front" creates Pelvis, Hip and Spine, and
            // "Back" finds them and adds only its own shoulder.
            GameObject shoulder = Path(skeleton, "Pelvis/Hip/Spine/" + side + " Shoulder");
            Obj(side + " Arm", shoulder).AddComponent<SpriteRenderer>();
            GameObject elbow = Obj(side + " Elbow", shoulder);
            Obj(side + " ForeArm", elbow).AddComponent<SpriteRenderer>();
            // The hand triggers are tagged "Hand" and start disabled, so Host.Contacts ignores
            // them until they are enabled.
            Trigger(Obj("Hand", elbow), "Hand").GetComponent<CircleCollider2D>().enabled = false;
        }
        return body;
    }

    static GameObject Item(Constants.pickables type, bool prefab)
    {
        GameObject item = Trigger(new GameObject(type.ToString()), "Untagged");
        item.AddComponent<SpriteRenderer>();
        Set(item.AddComponent<Pickable>(), "type", type);
        // A non-prefab item stays in the scene as a root object.
        return prefab ? Engine.Prefab(item) : item;
    }

    static GameObject Icon(string name)
    {
        GameObject icon = Engine.Prefab(new GameObject(name));
        icon.AddComponent<RectTransform>();
        icon.AddComponent<Image>();
        return icon;
    }

    static void Button(string name, GameObject parent)
    {
        GameObject button = Obj(name, parent);
        button.AddComponent<Image>();
        Obj("Text", button).AddComponent<Text>();
    }

    /// <summary>
    /// Tracks is a root object of its own, separate from the object named Music.
    /// </summary>
    static void Music() => Obj("Music").AddComponent<MusicRandomizer>().musics = Sounds(Obj("Tracks"), "Theme", "Battle");

    static AudioSource[] Sounds(GameObject parent, params string[] names) =>
        names.Select(n => Obj(n, parent).AddComponent<AudioSource>()).ToArray();

    public static GameObject Trigger(GameObject g, string tag)
    {
        g.tag = tag;
        g.AddComponent<CircleCollider2D>().isTrigger = true;
        return g;
    }

    public static GameObject Obj(string name, GameObject parent = null)
    {
        var g = new GameObject(name);
        if (parent) g.transform.parent = parent.transform;
        return g;
    }

    static GameObject Path(GameObject root, string path)
    {
        foreach (string part in path.Split('/'))
            root = root.transform.Find(part)?.gameObject ?? Obj(part, root);
        return root;
    }

    // A [SerializeField] that the scene sets, as Unity's scene loading does.
    static void Set(object component, string field, object value)
    {
        // The field is searched from the concrete type up through its bases, and it is set at
        // every level that declares it. A name that matches no field changes nothing and raises no
        // error.
        for (var t = component.GetType(); t != null; t = t.BaseType)
            t.GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.DeclaredOnly)?.SetValue(component, value);
    }
}

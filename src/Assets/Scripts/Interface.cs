/*
 * Drives the in-game HUD and menus. It rebuilds the health, feather, level and experience displays
 * from the Player found in the scene, toggles pause by swapping two panels and the time scale, and
 * previews and applies attribute points. It also changes screen settings and routes saving,
 * loading and scene changes through Saver, GameData and FaseMaster. Most widgets are reached by
 * hard-coded hierarchy paths under "/Canvas", so renaming or moving a UI object breaks the
 * matching lookup. The Player is looked up again with FindObjectOfType on each use, so every
 * method reads live values and keeps no copy of player state between calls.
 */
using Cinemachine;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Interface : MonoBehaviour
{
    /// <summary>
    /// When true, Start fills the level text, XP marker, health icons and feather icons as the
    /// scene begins. When false, the HUD stays as laid out until another method refreshes it.
    /// </summary>
    public bool starters = true;

    /// <summary>
    /// Icon prefabs picked by index. Index 0 is cloned once per current HP, index 1 once per
    /// missing HP, and index 2 once per feather.
    /// </summary>
    public GameObject[] prefabs; //0: HP ; 1: NHP; 2: feather
    /// <summary>
    /// Panels shown while paused and while playing. Pause flips both, so they must start in
    /// opposite active states to stay opposite.
    /// </summary>
    public GameObject pause;
    public GameObject unpause;

    /// <summary>
    /// Appended to "/Canvas" to locate the character menu. When it is empty, the menu is looked up
    /// directly under "/Canvas" and the stars line is not written.
    /// </summary>
    public string path2CharMenu = "/Pause/Display";

    /// <summary>
    /// Time scale that was in force when the game was paused; the next call to Pause puts it back.
    /// </summary>
    private float savedTimeScale;
    private int menuHovered;

    /// <summary>
    /// Index 0 is the sound played by Hovered.
    /// </summary>
    public AudioSource[] interfaceSoundEffects;//0: hovered

    void Start()
    {
        if (starters)
        {
            UpdateLevelText();
            UpdateXPBar();
            UpdateHPBars();
            UpdateFeathers();
        }
    }
    void Update()
    {
    }

    /// <summary>
    /// Toggles between paused and running. A positive time scale is saved and zeroed, otherwise the
    /// saved value is restored; then both panels flip. After the flip, the cursor is visible only
    /// while the pause panel is active, and the player accepts input only while the unpause panel
    /// is active.
    /// </summary>
    public void Pause()
    {
        menuHovered = 0;

        if (Time.timeScale > 0)
        {
            savedTimeScale = Time.timeScale;
            Time.timeScale = 0;
        }
        else
        {
            Time.timeScale = savedTimeScale;
        }
        pause.SetActive(!pause.active);
        unpause.SetActive(!unpause.active);
        Cursor.visible = pause.active;
        FindObjectOfType<Player>().canInput = unpause.active;
        // Health icons are rebuilt on returning to play, so the HUD shows the player's current HP.
        if (unpause.active)
        {
            UpdateHPBars();
        }
    }

    /// <summary>
    /// Refills the character menu from the live Player: the level line, attribute points, XP slider
    /// and the three stat numbers. Setting each number back to white clears the green preview that
    /// HoverIncreaseAttribute leaves behind.
    /// </summary>
    public void UpdateCharacterTab()
    {
        GameObject.Find("/Canvas" + path2CharMenu + "/CharacterMenu/LevelText2").GetComponent<Text>().text = "Level " + FindObjectOfType<Player>().GetLevel().ToString() + " Hero";
        GameObject.Find("/Canvas" + path2CharMenu + "/CharacterMenu/APText").GetComponent<Text>().text = "Attribute Points: <b>" + FindObjectOfType<Player>().GetAP().ToString() + "</b>";
        // maxValue is set before value because a Slider clamps value to its range; the reverse
        // order could cut the XP off at the old maximum.
        GameObject.Find("/Canvas" + path2CharMenu + "/CharacterMenu/XPSlider").GetComponent<Slider>().maxValue = FindObjectOfType<Player>().GetXPNeeded();
        GameObject.Find("/Canvas" + path2CharMenu + "/CharacterMenu/XPSlider").GetComponent<Slider>().value = FindObjectOfType<Player>().GetXP();
        GameObject.Find("/Canvas" + path2CharMenu + "/CharacterMenu/HealthBox/Number").GetComponent<Text>().text = FindObjectOfType<Player>().GetHPMax().ToString();
        GameObject.Find("/Canvas" + path2CharMenu + "/CharacterMenu/HealthBox/Number").GetComponent<Text>().color = new Color32(255, 255, 255, 255);
        GameObject.Find("/Canvas" + path2CharMenu + "/CharacterMenu/SpeedBox/Number").GetComponent<Text>().text = FindObjectOfType<Player>().GetSpeed().ToString();
        GameObject.Find("/Canvas" + path2CharMenu + "/CharacterMenu/SpeedBox/Number").GetComponent<Text>().color = new Color32(255, 255, 255, 255);
        GameObject.Find("/Canvas" + path2CharMenu + "/CharacterMenu/PrecisionBox/Number").GetComponent<Text>().text = FindObjectOfType<Player>().GetPrecision().ToString();
        GameObject.Find("/Canvas" + path2CharMenu + "/CharacterMenu/PrecisionBox/Number").GetComponent<Text>().color = new Color32(255, 255, 255, 255);
        // The stars line is written only when the menu path is not empty.
        if (path2CharMenu.Length > 0)
        {
            GameObject.Find("/Canvas" + path2CharMenu + "/CharacterMenu/StarsText").GetComponent<Text>().text = "Fallen Stars collected: <b>" + FindObjectOfType<Player>().GetStars().ToString() + "</b>";
        }
    }

    /// <summary>
    /// Shows a pick-up prompt while the player has something nearby and clears the text otherwise.
    /// The nearby object must carry a Pickable.
    /// </summary>
    public static void UpdateInteractText()
    {
        if (FindObjectOfType<Player>().near)
        {
            // Pickable declares its own GetType returning its enum, and the static type here is
            // Pickable, so ToString yields the enum name (for example "Fruit") rather than the
            // class name.
            GameObject.Find("/Canvas/Unpaused/InteractText").GetComponent<Text>().text = "Press 'E' to pick\n<b>" + FindObjectOfType<Player>().near.GetComponent<Pickable>().GetType().ToString() + "</b>";
        }
        else
        {
            GameObject.Find("/Canvas/Unpaused/InteractText").GetComponent<Text>().text = "";
        }
    }

    public static void UpdateGoalText()
    {
        GameObject.Find("/Canvas/Unpaused/Goal/Text").GetComponent<Text>().text = FindObjectOfType<FaseMaster>().GetGoal();
    }
    /// <summary>
    /// Shows the boss health slider and loads it from the object tagged "Boss". maxValue is
    /// assigned before value for the same clamping reason as in UpdateCharacterTab.
    /// </summary>
    public static void UpdateBossHealth()
    {
        GameObject.Find("/Canvas/Unpaused/Goal/BossHealth").SetActive(true);
        GameObject.Find("/Canvas/Unpaused/Goal/BossHealth").GetComponent<Slider>().maxValue = GameObject.FindGameObjectWithTag("Boss").GetComponent<Entity>().GetHPMax();
        GameObject.Find("/Canvas/Unpaused/Goal/BossHealth").GetComponent<Slider>().value = GameObject.FindGameObjectWithTag("Boss").GetComponent<Entity>().GetHP();
    }

    /// <summary>
    /// Rebuilds the health row from scratch. Old icons are destroyed, then one icon per current HP
    /// and one of the other kind per missing HP are cloned under HPBars, each shifted 17 units
    /// further right.
    /// </summary>
    public void UpdateHPBars()
    {
        foreach (Transform bar in GameObject.Find("/Canvas/Unpaused/Canto/HPBars").transform)
        {
            // Destroy is deferred to the end of the frame, so the children stay in place while
            // this loop walks over them.
            Destroy(bar.gameObject);
        }

        for (int x = 0; x < FindObjectOfType<Player>().GetHP(); x++)
        {
            RectTransform go = Instantiate(prefabs[0], GameObject.Find("/Canvas/Unpaused/Canto/HPBars").transform).GetComponent<RectTransform>();
            go.offsetMin = go.offsetMin + new Vector2(17 * x, 0);
            go.offsetMax = go.offsetMax + new Vector2(17 * x, 0);
        }

        for (int x = 0; x < FindObjectOfType<Player>().GetHPMax() - FindObjectOfType<Player>().GetHP(); x++)
        {
            RectTransform go = Instantiate(prefabs[1], GameObject.Find("/Canvas/Unpaused/Canto/HPBars").transform).GetComponent<RectTransform>();
            // This row's offsets continue from the HP count. With HP 3 and max 5, the full icons
            // shift by 0, 17 and 34, and these by 34 and 51.
            go.offsetMin = go.offsetMin + new Vector2(17 * (x + FindObjectOfType<Player>().GetHP() - 1), 0);
            go.offsetMax = go.offsetMax + new Vector2(17 * (x + FindObjectOfType<Player>().GetHP() - 1), 0);
        }
    }
    /// <summary>
    /// Moves the progress marker along a two-stage path. During the first half of the required XP
    /// it moves down from y 67.2, stopping at 4.6. During the second half it moves right from x
    /// -46.4 by up to 50.5.
    /// </summary>
    public static void UpdateXPBar()
    {
        RectTransform r = GameObject.Find("/Canvas/Unpaused/Canto/XP/Fundo/Progress").GetComponent<RectTransform>();
        Vector2 saveBuffer = r.sizeDelta;

        // Example with 100 XP needed: 50 XP gives 67.2 - 57 × 50 / 50 = 10.2. 100 XP gives -46.8,
        // which is raised to the 4.6 floor.
        float push = 67.2f - 57 * FindObjectOfType<Player>().GetXP() / (FindObjectOfType<Player>().GetXPNeeded() / 2);
        if (push < 4.6f)
        {
            push = 4.6f;
        }
        float push2;
        // Only XP beyond half the requirement moves x. With 100 needed, 100 XP gives -46.4 + 50.5
        // × 50 / 50 = 4.1, while 50 XP or less keeps -46.4.
        if (FindObjectOfType<Player>().GetXP() > FindObjectOfType<Player>().GetXPNeeded() / 2)
        {
            push2 = -46.4f + 50.5f * (FindObjectOfType<Player>().GetXP() - FindObjectOfType<Player>().GetXPNeeded() / 2) / (FindObjectOfType<Player>().GetXPNeeded() / 2);
        }
        else
        {
            push2 = -46.4f;
        }
        // Both corners are placed around the centre (push2, push). The size saved before is
        // written back afterwards, so the marker keeps its dimensions.
        r.offsetMin = new Vector2(push2 - r.sizeDelta.x / 2, push - r.sizeDelta.y / 2);
        r.offsetMax = new Vector2(push2 + r.sizeDelta.x / 2, push + r.sizeDelta.y / 2);
        r.sizeDelta = saveBuffer;
    }
    public static void UpdateLevelText()
    {
        GameObject.Find("/Canvas/Unpaused/Canto/Level/LvlText").GetComponent<Text>().text = FindObjectOfType<Player>().GetLevel().ToString();
    }

    /// <summary>
    /// Rebuilds the feather column the same way UpdateHPBars rebuilds health: one icon per feather,
    /// each 29 units lower than the previous one.
    /// </summary>
    public void UpdateFeathers()
    {
        foreach (Transform bar in GameObject.Find("/Canvas/Unpaused/Canto/Penas").transform)
        {
            Destroy(bar.gameObject);
        }

        for (int x = 0; x < FindObjectOfType<Player>().GetFeathers(); x++)
        {
            RectTransform go = Instantiate(prefabs[2], GameObject.Find("/Canvas/Unpaused/Canto/Penas").transform).GetComponent<RectTransform>();
            go.offsetMin = go.offsetMin - new Vector2(0, 29 * x);
            go.offsetMax = go.offsetMax - new Vector2(0, 29 * x);
        }
    }

    /// <summary>
    /// Tints the button and its child named "Text" with the hover colour, then plays the hover
    /// sound; Unhovered sets both back to the ignored colour. Without a child called Text, Find
    /// returns null and the GetComponent call throws.
    /// </summary>
    public void Hovered(GameObject obj)
    {
        obj.GetComponent<Image>().color = Constants.hovered;
        obj.transform.Find("Text").GetComponent<Text>().color = Constants.hovered;

        SoundMaster.Play(interfaceSoundEffects[0], SoundMaster.volumeInterface);
    }
    public void Unhovered(GameObject obj)
    {
        obj.GetComponent<Image>().color = Constants.ignored;
        obj.transform.Find("Text").GetComponent<Text>().color = Constants.ignored;
    }

    public void HideUnhide(GameObject obj)
    {
        obj.SetActive(!obj.active);
    }
    public void Hide(GameObject obj)
    {
        obj.SetActive(false);
    }
    public void Unhide(GameObject obj)
    {
        obj.SetActive(true);
    }

    /// <summary>
    /// The int is cast to Constants.attributes, so it must match one of that enum's values.
    /// Refilling the tab afterwards also clears any hover preview.
    /// </summary>
    public void IncreasePlayerAttribute(int atrib)
    {
        FindObjectOfType<Player>().IncreaseAttribute((Constants.attributes)atrib);
        UpdateCharacterTab();
    }

    /// <summary>
    /// Previews one stat's increase by showing its value plus one in Constants.verdinho. Nothing
    /// changes when no attribute points remain or when atrib matches none of the three cases.
    /// </summary>
    public void HoverIncreaseAttribute(int atrib)
    {
        if (FindObjectOfType<Player>().GetAP() > 0)
        {
            switch (atrib)
            {
                case (int)Constants.attributes.health:
                    GameObject.Find("/Canvas" + path2CharMenu + "/CharacterMenu/HealthBox/Number").GetComponent<Text>().text = (FindObjectOfType<Player>().GetHPMax() + 1).ToString();
                    GameObject.Find("/Canvas" + path2CharMenu + "/CharacterMenu/HealthBox/Number").GetComponent<Text>().color = Constants.verdinho;
                    break;
                case (int)Constants.attributes.speed:
                    GameObject.Find("/Canvas" + path2CharMenu + "/CharacterMenu/SpeedBox/Number").GetComponent<Text>().text = (FindObjectOfType<Player>().GetSpeed() + 1).ToString();
                    GameObject.Find("/Canvas" + path2CharMenu + "/CharacterMenu/SpeedBox/Number").GetComponent<Text>().color = Constants.verdinho;
                    break;
                case (int)Constants.attributes.precision:
                    GameObject.Find("/Canvas" + path2CharMenu + "/CharacterMenu/PrecisionBox/Number").GetComponent<Text>().text = (FindObjectOfType<Player>().GetPrecision() + 1).ToString();
                    GameObject.Find("/Canvas" + path2CharMenu + "/CharacterMenu/PrecisionBox/Number").GetComponent<Text>().color = Constants.verdinho;
                    break;
                default:
                    break;
            }
        }
    }

    public void ToggleFullscreen(Toggle toggle)
    {
        Screen.fullScreen = toggle.isOn;
    }
    /// <summary>
    /// Maps the dropdown index to a fixed resolution and keeps the current fullscreen setting; for
    /// example, index 5 gives 1280 × 720.
    /// </summary>
    public void ChangeResolution(Dropdown option)
    {
        switch (option.value)
        {
            case 0:
                Screen.SetResolution(640, 480, Screen.fullScreen);
                break;
            case 1:
                Screen.SetResolution(720, 480, Screen.fullScreen);
                break;
            case 2:
                Screen.SetResolution(720, 576, Screen.fullScreen);
                break;
            case 3:
                Screen.SetResolution(800, 600, Screen.fullScreen);
                break;
            case 4:
                Screen.SetResolution(1024, 768, Screen.fullScreen);
                break;
            case 5:
                Screen.SetResolution(1280, 720, Screen.fullScreen);
                break;
            case 6:
                Screen.SetResolution(1600, 900, Screen.fullScreen);
                break;
            case 7:
                break;
            case 8:
                Screen.SetResolution(1920, 1080, Screen.fullScreen);
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Copies every field of the saved model into the Player, and the stage settings into
    /// FaseMaster and GameData. When Saver.Load returns null, a fresh run starts at stage 1 with 3
    /// stars.
    /// </summary>
    public void TryLoadGame()
    {
        SaveModel loadedData = Saver.Load();
        if (loadedData != null)
        {
            FindObjectOfType<Player>().SetHP(loadedData.hp);
            FindObjectOfType<Player>().SetHPMax(loadedData.hpMax);
            FindObjectOfType<Player>().SetSpeed(loadedData.speed);
            FindObjectOfType<Player>().SetPrecision(loadedData.precision);
            FindObjectOfType<Player>().SetLevel(loadedData.level);
            FindObjectOfType<Player>().SetXP(loadedData.xp);
            FindObjectOfType<Player>().SetXPNeeded(loadedData.xpNeeded);
            FindObjectOfType<Player>().SetAP(loadedData.ap);
            FindObjectOfType<Player>().SetFeathers(loadedData.phoenixFeathers);
            FindObjectOfType<Player>().SetStars(loadedData.fallenStarsCollected);
            FaseMaster.SetStageDifficulty(loadedData.phaseDifficulty);

            GameData.SetAllStars(loadedData.fallenStars);
            GameData.SetStage(loadedData.stage);
        }
        else
        {
            GameData.SetStage(1);
            GameData.SetAllStars(3);
        }
    }
    public void SaveGame()
    {
        Saver.Save(FindObjectOfType<Player>());
    }
    public void HideIfSaveDoesntExists(GameObject obj)
    {
        obj.SetActive(Saver.SaveExists());
    }
    public void LoadScene(string sceneName)
    {
        SceneManager.LoadScene(sceneName);
    }

    /// <summary>
    /// Starts a new game from the character creation screen. Difficulty comes from the object named
    /// DifficultySlider, and stars are one more than the previous save's fallenStars, or 4 without
    /// a save. The player is then saved and the "wip" scene loads.
    /// </summary>
    public void ConfirmCharCreation()
    {
        FaseMaster.SetStageDifficulty(GameObject.Find("DifficultySlider").GetComponent<Slider>().value);
        if (Saver.SaveExists())
        {
            // The existing save is read here, before the Saver.Save call further down runs.
            GameData.SetAllStars(Saver.Load().fallenStars + 1);
        }
        else
        {
            GameData.SetAllStars(4);
        }
        Saver.Save(FindObjectOfType<Player>());
        LoadScene("wip");
    }
    public void ExitGame(bool save)
    {
        if (save)
        {
            Saver.Save(FindObjectOfType<Player>());
        }
        Application.Quit();
    }
    /// <summary>
    /// With an existing save, the given confirmation object is shown instead of going straight to
    /// character creation.
    /// </summary>
    public void NewGame(GameObject confirmacao)
    {
        if (Saver.SaveExists())
        {
            confirmacao.SetActive(true);
        }
        else
        {
            LoadScene("CharacterCreation");
        }
    }

}

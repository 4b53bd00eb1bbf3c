/*
 * Drives the title, creation, pause, dialogue, sound, video and credits screens through Interface
 * and the other UI scripts, then checks the statics, widgets, save folder and next scene they
 * leave behind. Each test starts from Game.Load, which makes a fresh save folder, so a save from
 * one test does not reach another. A scene change is only requested through the SceneManager stub
 * and takes place when a later Host.Frame ends, so several tests read sceneToLoad before framing.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class MenuTests
{
    const string Tab = "/Canvas/Pause/Display/CharacterMenu/";

    [Fact]
    public void new_game_creates_the_hero_or_asks_first_when_a_save_exists()
    {
        // The fresh folder holds no save, so NewGame goes straight to character creation without
        // showing the confirmation.
        Game.Load("TitleScreen");
        Game.Ui.NewGame(GameObject.Find("Confirmation"));
        Assert.Equal("CharacterCreation", SceneManager.sceneToLoad);
        // Performs the load that NewGame requested, since the host loads a requested scene only at
        // the end of a frame.
        Host.Frame();

        GameObject.Find("DifficultySlider").GetComponent<Slider>().value = 2f;
        Game.Ui.ConfirmCharCreation();
        // Creation takes the slider's difficulty 2, sets four stars, saves and requests the stage
        // scene wip.
        Assert.Equal((2f, 4, "wip"), (FaseMaster.GetStageDifficulty(), GameData.GetAllStars(), SceneManager.sceneToLoad));
        Assert.True(Saver.SaveExists());
        Game.Ui.ConfirmCharCreation();
        Assert.Equal(5, GameData.GetAllStars()); // the saved stars, plus one

        // Host.Load, unlike Game.Load, keeps the same persistentDataPath, so the save written
        // above is still found on the title screen.
        Host.Load("TitleScreen");
        Host.Frame();
        Game.Ui.NewGame(GameObject.Find("Confirmation"));
        // With a save present, NewGame only shows the confirmation and requests no scene.
        Assert.True(GameObject.Find("Confirmation").active);
        Assert.Null(SceneManager.sceneToLoad);
    }

    [Fact]
    public void save_then_continue_puts_every_value_back_and_exit_saves_only_when_asked()
    {
        Game.Load("wip");
        // With no save in the fresh folder, stage and stars read 1 and 3 afterwards.
        Game.Ui.TryLoadGame();
        Assert.Equal((1, 3), (GameData.GetStage(), GameData.GetAllStars()));
        GameObject resume = Scenes.Obj("Continue");
        // ExitGame(false) quits without saving, so the check below still finds no save and hides
        // the continue button.
        Game.Ui.ExitGame(false);
        Game.Ui.HideIfSaveDoesntExists(resume);
        Assert.True(Application.quitRequested);
        Assert.False(resume.active);

        Player hero = Game.Hero;
        hero.SetXP(5);
        hero.SetAP(2);
        hero.SetStars(1);
        GameData.SetStage(3);
        GameData.SetAllStars(6);
        // SaveGame writes save.bia into the folder Game.Load made, which turns the continue button
        // back on.
        Game.Ui.SaveGame();
        Assert.True(File.Exists(Path.Combine(Application.persistentDataPath, "save.bia")));
        Game.Ui.HideIfSaveDoesntExists(resume);
        Assert.True(resume.active);

        hero.SetXP(7);
        // XP set after the manual save reaches the file only through this call; the reload gives
        // 7, not 5.
        Game.Ui.ExitGame(true);
        hero.SetXP(0);
        hero.SetAP(0);
        hero.SetStars(0);
        hero.SetHP(1);
        GameData.SetStage(0);
        GameData.SetAllStars(0);
        FaseMaster.SetStageDifficulty(9);
        // Everything was wiped first, so each expected value comes from the file: HP 4 is what the
        // hero had at saving, and 1.3 is the difficulty the stage had then, not the 9 set above.
        Game.Ui.TryLoadGame();
        Assert.Equal((7, 2, 1, 4, 3, 6, 1.3f), (hero.GetXP(), hero.GetAP(), hero.GetStars(), hero.GetHP(),
            GameData.GetStage(), GameData.GetAllStars(), FaseMaster.GetStageDifficulty()));
    }

    [Fact]
    public void points_go_into_attributes_with_the_tab_shown_and_none_left_spends_nothing()
    {
        Game.Load("wip");
        Player hero = Game.Hero;
        Interface ui = Game.Ui;
        hero.SetAP(3);
        // Hovering attribute 1 previews the speed box one above its value, as 6 in the verdinho
        // colour, before any point is spent.
        ui.HoverIncreaseAttribute(1);
        Assert.Equal("6", Game.Text(Tab + "SpeedBox/Number"));
        Assert.Equal((Color)Constants.verdinho, GameObject.Find(Tab + "SpeedBox/Number").GetComponent<Text>().color);

        // One point into each of the three attributes: max HP goes 5 to 6 and HP 4 to 5, and AP
        // drops from 3 to 0.
        for (int attribute = 0; attribute < 3; attribute++) ui.IncreasePlayerAttribute(attribute);
        Assert.Equal((6, 5, 6, 4, 0), (hero.GetHPMax(), hero.GetHP(), hero.GetSpeed(), hero.GetPrecision(), hero.GetAP()));
        // Sound 1 plays for a spent point; sound 2 plays below when no point is left.
        Assert.True(ui.interfaceSoundEffects[1].isPlaying);
        Assert.Equal(("Level 1 Hero", "Attribute Points: <b>0</b>", "6", "Fallen Stars collected: <b>0</b>"),
            (Game.Text(Tab + "LevelText2"), Game.Text(Tab + "APText"), Game.Text(Tab + "HealthBox/Number"), Game.Text(Tab + "StarsText")));

        // With AP 0 the hover and the raise change nothing, so max HP and its box stay at 6.
        ui.HoverIncreaseAttribute(0);
        ui.IncreasePlayerAttribute(0);
        Assert.Equal((6, "6"), (hero.GetHPMax(), Game.Text(Tab + "HealthBox/Number")));
        Assert.True(ui.interfaceSoundEffects[2].isPlaying);
    }

    [Fact]
    public void pause_stops_time_swaps_panels_and_a_second_pause_gives_it_back()
    {
        Game.Load("wip");
        Player hero = Game.Hero;
        Interface ui = Game.Ui;
        // The press is read during the frame and cleared after it, so the game pauses once.
        Input.PressButton("Pause");
        Host.Frame();
        Assert.Equal((0f, true, false, true, false), (Time.timeScale, ui.pause.active, ui.unpause.active, Cursor.visible, hero.canInput));

        hero.SetHP(2);
        // Calling Pause while paused undoes every effect: time back to 1, panels swapped back,
        // cursor hidden, input allowed.
        ui.Pause();
        Assert.Equal((1f, false, true, false, true), (Time.timeScale, ui.pause.active, ui.unpause.active, Cursor.visible, hero.canInput));
        // After resuming, the HUD shows two filled HP bars, matching the HP of 2 set while paused.
        Assert.Equal(2, Game.Count("/Canvas/Unpaused/Canto/HPBars", "HP"));
    }

    [Fact]
    public void dialogue_types_each_sentence_goes_on_with_interact_and_closes_after_the_last()
    {
        Game.Load("wip");
        // The sage gets an untagged trigger collider, a two-sentence dialogue and a trigger that
        // opens it on start.
        GameObject sage = Scenes.Trigger(Scenes.Obj("Sage"), "Untagged");
        var dialogue = sage.AddComponent<Dialogue>();
        (dialogue.speakers, dialogue.repertoire) = (new[] { "Sage", "Hero" }, new[] { "Hi", "Go" });
        var trigger = sage.AddComponent<DialogueTrigger>();
        (trigger.dialogue, trigger.triggerOnStart) = (dialogue, true);
        var box = Object.FindObjectOfType<DialogueMaster>();

        // Text is typed one letter per frame: H after the first frame, the full Hi after the
        // second.
        Host.Frame();
        Assert.True(DialogueMaster.isOpen() && box.GetComponent<Image>().enabled && box.repertoireText.enabled);
        Assert.Equal(("Sage", "H"), (box.speakerText.text, box.repertoireText.text));
        Host.Frame();
        Assert.Equal("Hi", box.repertoireText.text);
        Input.PressButton("Interact");   // also inside the trigger: no second dialogue while one is open
        // Interact moves to the next sentence, and Go then takes two frames to type.
        Host.Frame();
        Host.Frame();
        Assert.Equal(("Hero", "Go"), (box.speakerText.text, box.repertoireText.text));
        Host.Frame();
        // Interact after the last sentence is typed closes the box and hides its image and texts.
        Input.PressButton("Interact");
        Host.Frame();
        Assert.False(DialogueMaster.isOpen() || box.GetComponent<Image>().enabled || box.speakerText.enabled);

        // The hero is still inside the trigger, so Interact starts the dialogue again from its
        // first speaker.
        Input.PressButton("Interact");
        Host.Frame();
        Assert.Equal("Sage", box.speakerText.text);
        Assert.True(DialogueMaster.isOpen());
    }

    [Fact]
    public void volumes_go_from_and_to_their_sliders_and_a_sound_plays_at_category_times_master()
    {
        Game.Load("TitleScreen");
        // Exactly one of the title's musics is playing after the load.
        Assert.Single(Object.FindObjectOfType<MusicRandomizer>().musics, m => m.isPlaying);
        var sound = Object.FindObjectOfType<SoundMaster>();
        Slider Slider(string name) => GameObject.Find(name).GetComponent<Slider>();
        string[] names = { "Volume_Music", "Volume_Effects Ingame", "Volume_Effects Interface", "Volume_Projectiles", "Volume_Dialogue Digitation" };
        Slider("Master").value = 0.5f;
        // Master is set to 0.5 first; the category statics then take the slider values unscaled,
        // 0.1 to 0.5 in list order.
        sound.SetMasterVolume(Slider("Master"));
        for (int i = 0; i < names.Length; i++) Slider(names[i]).value = 0.1f * (i + 1);
        sound.SetVolumes();
        Assert.Equal((0.1f, 0.2f, 0.3f, 0.4f, 0.5f), (SoundMaster.volumeMusica, SoundMaster.volumeEfeitos, SoundMaster.volumeInterface, SoundMaster.volumeTiros, SoundMaster.volumeDialogo));

        AudioSource hover = Game.Ui.interfaceSoundEffects[0];
        // Play scales a category by master: effects 0.2 × master 0.5 gives the 0.1 checked.
        SoundMaster.Play(hover, SoundMaster.volumeEfeitos);
        Assert.Equal(0.1f, hover.volume, 4);
        Assert.True(hover.isPlaying);

        SoundMaster.volumeMusica = SoundMaster.volumeEfeitos = SoundMaster.volumeInterface = SoundMaster.volumeTiros = SoundMaster.volumeDialogo = 1f;
        sound.UpdateVolumeSliders();
        Assert.All(names, n => Assert.Equal(1f, Slider(n).value));
        Slider("Master").value = 0;
        // The master slider is set back from volumeMestre, still 0.5; changing volumeMestre
        // afterwards leaves the slider as it is.
        sound.UpdateMasterSlider(Slider("Master"));
        SoundMaster.volumeMestre = 1f;
        Assert.Equal(0.5f, Slider("Master").value);
    }

    [Fact]
    public void menus_hover_hide_and_set_video_and_scenes()
    {
        Game.Load("TitleScreen");
        Interface ui = Game.Ui;
        GameObject button = GameObject.Find("NewGame"), confirmation = GameObject.Find("Confirmation");
        // Hover recolours the button image and its text and plays sound 0; unhover gives both the
        // ignored colour.
        ui.Hovered(button);
        Assert.Equal(((Color)Constants.hovered, (Color)Constants.hovered), (button.GetComponent<Image>().color, button.transform.Find("Text").GetComponent<Text>().color));
        Assert.True(ui.interfaceSoundEffects[0].isPlaying);
        ui.Unhovered(button);
        Assert.Equal(((Color)Constants.ignored, (Color)Constants.ignored), (button.GetComponent<Image>().color, button.transform.Find("Text").GetComponent<Text>().color));

        ui.Unhide(confirmation);
        Assert.True(confirmation.active);
        ui.Hide(confirmation);
        Assert.False(confirmation.active);
        // HideUnhide flips the current state, here from hidden to shown.
        ui.HideUnhide(confirmation);
        Assert.True(confirmation.active);

        GameObject.Find("Fullscreen").GetComponent<Toggle>().isOn = true;
        ui.ToggleFullscreen(GameObject.Find("Fullscreen").GetComponent<Toggle>());
        var resolution = GameObject.Find("Resolution").GetComponent<Dropdown>();
        // Of two resolution picks, only the last, option 7, sets the size to 1024 by 768;
        // fullscreen comes from the toggle.
        resolution.value = 4;
        ui.ChangeResolution(resolution);
        resolution.value = 7;
        ui.ChangeResolution(resolution);
        Assert.Equal((true, 1024, 768), (Screen.fullScreen, Screen.width, Screen.height));

        // LoadScene requests Credits, and the next frame performs the load.
        ui.LoadScene("Credits");
        Host.Frame();
        Assert.Equal("Credits", Host.Scene);
    }

    [Fact]
    public void credits_roll_up_and_go_back_to_the_title_once_out_of_view()
    {
        Game.Load("Credits");
        var roll = Object.FindObjectOfType<CreditsRoll>();
        float y = roll.transform.position.y;
        // The roll climbs scrollSpeed per frame, not per second, as the one-frame check shows.
        Host.Frame();
        Assert.Equal(y + roll.scrollSpeed, roll.transform.position.y, 4);
        // Allows at most 1000 frames, about 33 seconds, for the roll to end and return to the
        // title.
        for (int i = 0; i < 1000 && Host.Scene == "Credits"; i++) Host.Frame();
        Assert.Equal("TitleScreen", Host.Scene);
    }
}

/*
 * Snapshots the player's stats plus stage data into a serializable model, and writes or reads it
 * as JSON in one file under the persistent data path. Save builds the model from a live Player.
 * Load returns the parsed model, or null when no file exists. SaveExists checks that same path.
 */
using System.IO;
using UnityEngine;

[System.Serializable]
public class SaveModel
{
    public int hp;
    public int hpMax;
    public int speed;

    public int precision;
    public int level;
    public int xp;
    public int xpNeeded;
    public int ap;
    public int phoenixFeathers;
    public int fallenStarsCollected;
    public float phaseDifficulty;

    public int stage;
    public int fallenStars;


    /// <summary>
    /// Pulls every field from the player except difficulty, stage and star totals, which come from
    /// the static FaseMaster and GameData.
    /// </summary>
    public SaveModel(Player p)
    {
        hp = p.GetHP();
        hpMax = p.GetHPMax();
        speed = p.GetSpeed();
        precision = p.GetPrecision();
        level = p.GetLevel();
        xp = p.GetXP();
        xpNeeded = p.GetXPNeeded();
        ap = p.GetAP();
        phoenixFeathers = p.GetFeathers();
        fallenStarsCollected = p.GetStars();
        phaseDifficulty = FaseMaster.GetStageDifficulty();
        stage = GameData.GetStage();
        fallenStars = GameData.GetAllStars();

    }
}

public static class Saver
{
    public static void Save(Player p)
    {
        // Passing false means overwrite, so each save replaces the previous file.
        StreamWriter file = new StreamWriter(Application.persistentDataPath + "/" + Constants.saveName + ".bia", false);
        SaveModel model = new SaveModel(p);
        file.Write(JsonUtility.ToJson(model));
        file.Close();
    }

    public static SaveModel Load()
    {
        if (File.Exists(Application.persistentDataPath + "/" + Constants.saveName + ".bia"))
        {
            StreamReader file = new StreamReader(Application.persistentDataPath + "/" + Constants.saveName + ".bia");
            SaveModel load = JsonUtility.FromJson<SaveModel>(file.ReadToEnd());
            file.Close();
            return load;
        }
        else
        {
            return null;
        }

    }

    public static bool SaveExists()
    {
        return File.Exists(Application.persistentDataPath + "/" + Constants.saveName + ".bia");
    }
}

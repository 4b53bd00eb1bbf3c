/*
 * Holds shared enums, UI colours and the save key as statics, plus sprite and critical-text
 * references that other scripts fetch with FindObjectOfType.
 */
using UnityEngine;

public class Constants : MonoBehaviour
{
    public enum shootingMode {
        none,
        straight,
        star,
        parabola,
        drop
    }
    
    public enum attributes {
        health,
        speed,
        precision
    }

    public enum pickables {
        Star,
        PhoenixFeather,
        Fruit,
        Chicken,
        Broadsword,
        Longsword,
        Handaxe,
        Waraxe
    }

    /// <summary>
    /// Entity.ChangeSides reads eight entries: pairs for front arm, front forearm, back arm and
    /// back forearm, with the first of each pair facing positive x.
    /// </summary>
    public Sprite[] sprite;


    public static Color32 hovered = new Color32(255, 133, 0, 255);
    public static Color32 ignored = new Color32(215,215,215,242);
    public static Color32 verdinho = new Color32(97,253,117,255);
    public static string saveName = "save";

    public GameObject criticalText; 
}

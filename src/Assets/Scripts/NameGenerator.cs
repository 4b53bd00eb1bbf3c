/*
 * Builds random fantasy names in four styles by joining a starting syllable, an optional middle
 * and an ending, each picked with Unity's Random.Range, whose integer form excludes its upper
 * bound. Drow, Demon and Imperial use three fixed switches in a row. Orc instead grows its name in
 * a loop of vowel-plus-consonant pairs until a random stop or a length cap. All four methods are
 * static and share no state, so each call is independent of the others.
 */
using UnityEngine;

public class NameGenerator : MonoBehaviour
{
    public static string Drow()
    {
        // Every branch of the following switch replaces this value.
        string nameBuffer = "Greg";
        // Range(0, 20) yields 0 to 19, so each of the twenty starting syllables has an equal
        // chance.
        switch (Random.Range(0, 20))
        {
            case 0:
                nameBuffer = "Dae";
                break;
            case 1:
                nameBuffer = "Lil";
                break;
            case 2:
                nameBuffer = "Vlon";
                break;
            case 3:
                nameBuffer = "Pha";
                break;
            case 4:
                nameBuffer = "Lae";
                break;
            case 5:
                nameBuffer = "Fae";
                break;
            case 6:
                nameBuffer = "Zilv";
                break;
            case 7:
                nameBuffer = "Mas";
                break;
            case 8:
                nameBuffer = "Kron";
                break;
            case 9:
                nameBuffer = "Vuz";
                break;
            case 10:
                nameBuffer = "Je";
                break;
            case 11:
                nameBuffer = "Re";
                break;
            case 12:
                nameBuffer = "Sol";
                break;
            case 13:
                nameBuffer = "Ron";
                break;
            case 14:
                nameBuffer = "Azar";
                break;
            case 15:
                nameBuffer = "Vi";
                break;
            case 16:
                nameBuffer = "Vel";
                break;
            case 17:
                nameBuffer = "Nel";
                break;
            case 18:
                nameBuffer = "Tan";
                break;
            case 19:
                nameBuffer = "Gid";
                break;
            default:
                nameBuffer = "Greg";
                break;
        }
        // Range(0, 10) yields 0 to 9. Values 7, 8 and 9 reach the empty default, so three draws in
        // ten add no middle part.
        switch (Random.Range(0, 10))
        {
            case 0:
                nameBuffer += "ti";
                break;
            case 1:
                nameBuffer += "y";
                break;
            case 2:
                nameBuffer += "au";
                break;
            case 3:
                nameBuffer += "dra";
                break;
            case 4:
                nameBuffer += "lyl";
                break;
            case 5:
                nameBuffer += "o";
                break;
            case 6:
                nameBuffer += "he";
                break;
            default:
                break;
        }
        // Range(0, 9) yields 0 to 8, so the ending is one of the cases 0 through 8; for example, 3
        // appends "rar".
        switch (Random.Range(0, 9))
        {
            case 0:
                nameBuffer += "rin";
                break;
            case 1:
                nameBuffer += "raun";
                break;
            case 2:
                nameBuffer += "ryn";
                break;
            case 3:
                nameBuffer += "rar";
                break;
            case 4:
                nameBuffer += "mar";
                break;
            case 5:
                nameBuffer += "nan";
                break;
            case 6:
                nameBuffer += "lan";
                break;
            case 7:
                nameBuffer += "dril";
                break;
            case 8:
                nameBuffer += "lus";
                break;
            case 9:
                nameBuffer += "van";
                break;
            default:
                nameBuffer += "vion";
                break;
        }

        // Example: draws 12, 3 and 0 give "Sol" + "dra" + "rin" = "Soldrarin".
        return nameBuffer;
    }
    /// <summary>
    /// Picks a start of two to five letters, then appends vowel-consonant pairs until a stop draw
    /// or a length cap ends the loop.
    /// </summary>
    public static string Orc()
    {
        string nameBuffer = "Greg";
        // Range(0, 12) yields 0 to 11. The value 11 reaches the default, so "Greg" is the start
        // one time in twelve.
        switch (Random.Range(0, 12))
        {
            case 0:
                nameBuffer = "Grog";
                break;
            case 1:
                nameBuffer = "Br";
                break;
            case 2:
                nameBuffer = "Zhukr";
                break;
            case 3:
                nameBuffer = "Zurz";
                break;
            case 4:
                nameBuffer = "Nahrz";
                break;
            case 5:
                nameBuffer = "Barz";
                break;
            case 6:
                nameBuffer = "Dr";
                break;
            case 7:
                nameBuffer = "Ahng";
                break;
            case 8:
                nameBuffer = "Ab";
                break;
            case 9:
                nameBuffer = "Rh";
                break;
            case 10:
                nameBuffer = "Gh";
                break;
            default:
                nameBuffer = "Greg";
                break;
        }
        // A fresh Range(0, 4) is drawn on every check. The loop continues while that draw is
        // nonzero or the name is shorter than 4, and always stops once the length reaches 9. Names
        // therefore end with 4 to 11 letters, and "Greg" can be returned unchanged when the first
        // draw is 0.
        while ((Random.Range(0, 4) != 0 || nameBuffer.Length < 4) && nameBuffer.Length < 9)
        {
            // Range(0, 4) covers all four vowels, so each pass adds exactly one vowel.
            switch (Random.Range(0, 4))
            {
                case 0:
                    nameBuffer += "a";
                    break;
                case 1:
                    nameBuffer += "e";
                    break;
                case 2:
                    nameBuffer += "o";
                    break;
                case 3:
                    nameBuffer += "u";
                    break;
                default:
                    break;
            }
            // Range(0, 12) yields 0 to 11. Values 10 and 11 both reach the default, making "k"
            // twice as likely as any other consonant. Each pass adds one or two consonant letters.
            switch (Random.Range(0, 12))
            {
                case 0:
                    nameBuffer += "l";
                    break;
                case 1:
                    nameBuffer += "sh";
                    break;
                case 2:
                    nameBuffer += "s";
                    break;
                case 3:
                    nameBuffer += "rk";
                    break;
                case 4:
                    nameBuffer += "kh";
                    break;
                case 5:
                    nameBuffer += "d";
                    break;
                case 6:
                    nameBuffer += "b";
                    break;
                case 7:
                    nameBuffer += "vr";
                    break;
                case 8:
                    nameBuffer += "rz";
                    break;
                case 9:
                    nameBuffer += "kk";
                    break;
                default:
                    nameBuffer += "k";
                    break;
            }
        }

        // Example: start "Br" (length 2) forces a pass, adding "a" and "sh" to give "Brash". A
        // nonzero draw continues with "o" and a consonant draw of 10, giving "Brashok". A stop
        // draw of 0 then ends the loop.
        return nameBuffer;
    }
    /// <summary>
    /// Same three-part build as Drow, using its own syllable tables.
    /// </summary>
    public static string Demon()
    {
        string nameBuffer = "Greg";
        // Range(0, 15) yields 0 to 14. The value 14 reaches the default, giving "Greg".
        switch (Random.Range(0, 15))
        {
            case 0:
                nameBuffer = "Abyz";
                break;
            case 1:
                nameBuffer = "Sam";
                break;
            case 2:
                nameBuffer = "Olr";
                break;
            case 3:
                nameBuffer = "Hork";
                break;
            case 4:
                nameBuffer = "Her";
                break;
            case 5:
                nameBuffer = "Baph";
                break;
            case 6:
                nameBuffer = "Luc";
                break;
            case 7:
                nameBuffer = "Lux";
                break;
            case 8:
                nameBuffer = "Ag";
                break;
            case 9:
                nameBuffer = "De";
                break;
            case 10:
                nameBuffer = "Gaz";
                break;
            case 11:
                nameBuffer = "Ehn";
                break;
            case 12:
                nameBuffer = "Vua";
                break;
            case 13:
                nameBuffer = "Vru";
                break;
            default:
                nameBuffer = "Greg";
                break;
        }
        // Values 7, 8 and 9 add nothing, so three draws in ten skip the middle part.
        switch (Random.Range(0, 10))
        {
            case 0:
                nameBuffer += "od";
                break;
            case 1:
                nameBuffer += "om";
                break;
            case 2:
                nameBuffer += "if";
                break;
            case 3:
                nameBuffer += "an";
                break;
            case 4:
                nameBuffer += "al";
                break;
            case 5:
                nameBuffer += "pre";
                break;
            case 6:
                nameBuffer += "oz";
                break;
            default:
                break;
        }
        // Values 13 and 14 both reach the default, so "eth" comes up two times in fifteen.
        switch (Random.Range(0, 15))
        {
            case 0:
                nameBuffer += "ath";
                break;
            case 1:
                nameBuffer += "aeth";
                break;
            case 2:
                nameBuffer += "uth";
                break;
            case 3:
                nameBuffer += "oth";
                break;
            case 4:
                nameBuffer += "el";
                break;
            case 5:
                nameBuffer += "ez";
                break;
            case 6:
                nameBuffer += "uz";
                break;
            case 7:
                nameBuffer += "oto";
                break;
            case 8:
                nameBuffer += "ael";
                break;
            case 9:
                nameBuffer += "er";
                break;
            case 10:
                nameBuffer += "ou";
                break;
            case 11:
                nameBuffer += "ag";
                break;
            case 12:
                nameBuffer += "ala";
                break;
            default:
                nameBuffer += "eth";
                break;
        }

        // Example: draws 5, 3 and 0 give "Baph" + "an" + "ath" = "Baphanath".
        return nameBuffer;
    }
    /// <summary>
    /// Same three-part build, using its own syllable tables.
    /// </summary>
    public static string Imperial()
    {
        string nameBuffer = "Greg";
        // Range(0, 22) yields 0 to 21. The value 21 reaches the default, giving "Greg".
        switch (Random.Range(0, 22))
        {
            case 0:
                nameBuffer = "Cassi";
                break;
            case 1:
                nameBuffer = "Herac";
                break;
            case 2:
                nameBuffer = "Mark";
                break;
            case 3:
                nameBuffer = "Gai";
                break;
            case 4:
                nameBuffer = "Stas";
                break;
            case 5:
                nameBuffer = "Aul";
                break;
            case 6:
                nameBuffer = "Drus";
                break;
            case 7:
                nameBuffer = "Prim";
                break;
            case 8:
                nameBuffer = "Coss";
                break;
            case 9:
                nameBuffer = "Cerv";
                break;
            case 10:
                nameBuffer = "Sern";
                break;
            case 11:
                nameBuffer = "Can";
                break;
            case 12:
                nameBuffer = "Crit";
                break;
            case 13:
                nameBuffer = "Crat";
                break;
            case 14:
                nameBuffer = "Aris";
                break;
            case 15:
                nameBuffer = "Sok";
                break;
            case 16:
                nameBuffer = "Aet";
                break;
            case 17:
                nameBuffer = "Caed";
                break;
            case 18:
                nameBuffer = "Ein";
                break;
            case 19:
                nameBuffer = "Sig";
                break;
            case 20:
                nameBuffer = "Maer";
                break;
            default:
                nameBuffer = "Greg";
                break;
        }
        // Range(0, 9) yields 0 to 8. Values 7 and 8 add nothing.
        switch (Random.Range(0, 9))
        {
            case 0:
                nameBuffer += "ci";
                break;
            case 1:
                nameBuffer += "tot";
                break;
            case 2:
                nameBuffer += "h";
                break;
            case 3:
                nameBuffer += "ri";
                break;
            case 4:
                nameBuffer += "at";
                break;
            case 5:
                nameBuffer += "rat";
                break;
            case 6:
                nameBuffer += "net";
                break;
            default:
                break;
        }
        // Values 6, 7 and 8 reach the default, so "us" ends the name three times in nine.
        switch (Random.Range(0, 9))
        {
            case 0:
                nameBuffer += "ius";
                break;
            case 1:
                nameBuffer += "les";
                break;
            case 2:
                nameBuffer += "os";
                break;
            case 3:
                nameBuffer += "o";
                break;
            case 4:
                nameBuffer += "eus";
                break;
            case 5:
                nameBuffer += "es";
                break;
            default:
                nameBuffer += "us";
                break;
        }

        // Example: draws 2, 4 and 0 give "Mark" + "at" + "ius" = "Markatius".
        return nameBuffer;
    }
}

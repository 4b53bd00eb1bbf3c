// Stand-in for Unity's UnityEngine.UI and UnityEngine.SceneManagement, so that the scripts under src/ can run
// outside Unity. It is no part of the game: the widgets hold their values, and nothing is drawn.
namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text = "";
        public Color color = new Color(1, 1, 1, 1);
    }

    public class Image : Behaviour
    {
        public Color color = new Color(1, 1, 1, 1);
    }

    public class Slider : Behaviour
    {
        public float value, maxValue = 1f;
    }

    public class Toggle : Behaviour
    {
        public bool isOn;
    }

    public class Dropdown : Behaviour
    {
        public int value;
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static string sceneToLoad; // the host loads it after the frame, as Unity does
        public static void LoadScene(string sceneName) => sceneToLoad = sceneName;
    }
}

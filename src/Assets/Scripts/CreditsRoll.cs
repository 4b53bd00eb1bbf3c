using UnityEngine;
using UnityEngine.SceneManagement;

public class CreditsRoll : MonoBehaviour
{
    [SerializeField]
    public float scrollSpeed = 0.05f;
    public bool credits;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        // The text moves a fixed amount per frame rather than per second, so the scroll rate
        // depends on the frame rate.
        transform.Translate(Vector3.up * scrollSpeed);
    }

    /// <summary>
    /// Fires once no camera renders the text any more, that is, after it has scrolled off.
    /// </summary>
    void OnBecameInvisible() {
        if (credits) {
            SceneManager.LoadScene("TitleScreen");
        }
    }
}

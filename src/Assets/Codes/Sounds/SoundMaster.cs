/*
 * Holds a volume level for each sound category in static fields, so every instance shares them and
 * they persist across scene loads, and applies them when playing a clip. The instance methods sync
 * those values with UI sliders: SetVolumes and SetMasterVolume read the sliders into the statics,
 * and UpdateVolumeSliders and UpdateMasterSlider push the statics back.
 */
using UnityEngine;

public class SoundMaster : MonoBehaviour
{
    /// <summary>
    /// All categories default to full volume.
    /// </summary>
    public static float volumeMestre = 1f;
    public static float volumeMusica = 1f;
    public static float volumeEfeitos = 1f;
    public static float volumeInterface = 1f;
    public static float volumeTiros = 1f;
    public static float volumeDialogo = 1f;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    /// <summary>
    /// Final volume is the category volume times master; for example, effects 0.5 with master 0.8
    /// gives 0.4.
    /// </summary>
    public static void Play(AudioSource audio, float volume)
    {
        audio.volume = volume * volumeMestre;
        audio.Play();
    }

    public void UpdateMasterSlider(UnityEngine.UI.Slider masterslider)
    {
        masterslider.value = volumeMestre;
    }

    public void SetMasterVolume(UnityEngine.UI.Slider masterslider)
    {
        volumeMestre = masterslider.value;
    }

    public void SetVolumes()
    {
        // Requires each named slider object to be active in the current scene.
        volumeMusica = GameObject.Find("Volume_Music").GetComponent<UnityEngine.UI.Slider>().value;
        volumeEfeitos = GameObject.Find("Volume_Effects Ingame").GetComponent<UnityEngine.UI.Slider>().value;
        volumeInterface = GameObject.Find("Volume_Effects Interface").GetComponent<UnityEngine.UI.Slider>().value;
        volumeTiros = GameObject.Find("Volume_Projectiles").GetComponent<UnityEngine.UI.Slider>().value;
        volumeDialogo = GameObject.Find("Volume_Dialogue Digitation").GetComponent<UnityEngine.UI.Slider>().value;
    }

    public void UpdateVolumeSliders()
    {
        GameObject.Find("Volume_Music").GetComponent<UnityEngine.UI.Slider>().value = volumeMusica;
        GameObject.Find("Volume_Effects Ingame").GetComponent<UnityEngine.UI.Slider>().value = volumeEfeitos;
        GameObject.Find("Volume_Effects Interface").GetComponent<UnityEngine.UI.Slider>().value = volumeInterface;
        GameObject.Find("Volume_Projectiles").GetComponent<UnityEngine.UI.Slider>().value = volumeTiros;
        GameObject.Find("Volume_Dialogue Digitation").GetComponent<UnityEngine.UI.Slider>().value = volumeDialogo;
    }
}

/*
 * Starts one randomly chosen music track at the music volume on start.
 */
using UnityEngine;

public class MusicRandomizer : MonoBehaviour
{
    public AudioSource[] musics;
    void Start()
    {
        SoundMaster.Play(musics[Random.Range(0, musics.Length)], SoundMaster.volumeMusica);
    }
}

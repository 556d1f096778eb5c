using UnityEngine;

public class SoundManager : MonoBehaviour
{
    public static SoundManager Inst;
    public AudioSource BGAudio, SFXAudio;
    // BG: 0 menu, 1 battle. SFX: 0 shot, 2 win, 3 Ram hit.
    public AudioClip[] BG, SFX;

    private void Awake()
    {
        Inst = this;
        // Muted unless saved as on, the same reading as Home_Screen's off icons.
        BGAudio.mute = PlayerPrefs.GetInt("Music") != 1;
        SFXAudio.mute = PlayerPrefs.GetInt("Sound") != 1;
    }

    public void PlayBG(int n)
    {
        BGAudio.clip = BG[n];
        BGAudio.Play();
    }

    public void PlaySFX(int n)
    {
        SFXAudio.PlayOneShot(SFX[n]);
    }
}

/*
 * Runs the menu screen. It seeds the first-run coin balance, opens and closes the settings and
 * shop popups over a dim layer, and handles the play and link buttons. Music and sound toggles are
 * stored in PlayerPrefs, and Update shows the matching "off" icons.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Home_Screen : MonoBehaviour
{

    public static Home_Screen Inst;
    public GameObject Blk_layer;
    public GameObject Setting, Shop;
    public GameObject S_off , M_off ;

    private void Awake()
    {
        Home_Screen.Inst = this;
    }

    void Start()
    {
        // On first launch, before any "Coin" value exists, the player starts with 1000 coins.
        // Later runs keep the saved value.
        if (!PlayerPrefs.HasKey("Coin"))
        {
            PlayerPrefs.SetInt("Coin", 1000);
        }
         SoundManager.Inst.PlayBG(0);
    }


    /// <summary>
    /// Runs every frame so the icons follow PlayerPrefs wherever it changes. A missing key reads as
    /// 0, so both icons show "off" until a toggle first stores 1.
    /// </summary>
    void Update()
    {
       // if Music
        if (PlayerPrefs.GetInt("Music") ==1)
        {
            M_off.SetActive(false);
        }
        else
        {
            M_off.SetActive(true);
        }
        // if SFX
        if (PlayerPrefs.GetInt("Sound") == 1)
        {
            S_off.SetActive(false);
        }
        else
        {
            S_off.SetActive(true);
        }
    }


    internal void Open_Popup(GameObject G)
    {
        Blk_layer.SetActive(true);
        iTween.ScaleTo(G, iTween.Hash("x", 1, "y", 1, "time", 0.1f, "easetype", "linear"));
    }
    internal void Close_Popup(GameObject G)
    {
        // The dim layer is hidden at once, while the popup still takes 0.1 s to shrink.
        iTween.ScaleTo(G, iTween.Hash("x", 0, "y", 0, "time", 0.1f, "easetype", "linear"));
        Blk_layer.SetActive(false);
    }


    public void On_Clk_HomeBtns(string s)
    {
        switch (s)
        {
            case "Setting":
                Open_Popup(Setting);
                break;
            case "Play":
                SceneManager.LoadScene("Game");
                break;
            case "Rate":
                Application.OpenURL("https://play.google.com/store/apps/details?id=" + Application.identifier);
                break;
            case "Shop":
                Open_Popup(Shop);
                break;
        }
    }
    public void On_Clk_Close(string s)
    {
        switch (s)
        {
            case "Setting":
                Close_Popup(Setting);
                break;
            case "Shop":
                Close_Popup(Shop);
                break;
        }
    }

    /// <summary>
    /// Each toggle flips its key between 1 and 0 and mutes or unmutes the matching SoundManager
    /// source to match. A missing key counts as 0, so the first tap writes 1 and unmutes.
    /// </summary>
    public void OnClkPause_Options(string s)
    {
        switch(s)
        {
            case "M":
                if (PlayerPrefs.GetInt("Music") == 1)
                {
                    PlayerPrefs.SetInt("Music", 0);
                    SoundManager.Inst.BGAudio.mute = true;

                }
                else
                {
                    PlayerPrefs.SetInt("Music", 1);
                    SoundManager.Inst.BGAudio.mute = false;
                }
                break;
            case "S":
                
                if (PlayerPrefs.GetInt("Sound") == 1)
                {
                    PlayerPrefs.SetInt("Sound", 0);
                    SoundManager.Inst.SFXAudio.mute = true;
                }
                else
                {
                    PlayerPrefs.SetInt("Sound",1);
                    SoundManager.Inst.SFXAudio.mute = false;
                }
                break;
        }
    }

    public void On_Clk_Privacy() {
        Application.OpenURL("https://policy-pages.example/game/");
    }
}

/*
 * Drives the in-game interface: the coin label, the pause and shop popups, paid powers, the win
 * screen and the reward-ad button. Opening a popup through On_Clk_Btns sets isShopOpen and
 * AI.Inst.isPause, and pauses the iTween motion of every arrow listed in AI.Inst.AI_Arrows and
 * Clk.Inst.PLayer_Arrows. Closing reverses this, but On_Clk_Close clears the pause flags only
 * after a 0.5 s delay. State is shared through static singletons and the PlayerPrefs "Coin" key,
 * so those singletons must be set before any handler runs.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Game_UI : MonoBehaviour
{
    public GameObject Btns, Win_Can, Win, Not_Enough;
    /// <summary>
    /// Assigned in Awake, so other scripts can reach this component only after it has awakened.
    /// </summary>
    public static Game_UI Inst;
    public GameObject Shop, Pause, Blk_layer, Touch;
    public Text Coin;
    /// <summary>
    /// Indexed with powerNumber - 1 in On_Clk_Power, so it needs at least ten entries for powers 1
    /// to 10; with fewer, a failed purchase throws an index error.
    /// </summary>
    public List<Vector3> Not_Enough_Pos = new List<Vector3>();
    /// <summary>
    /// Set true when the pause or shop popup opens and on win. It is cleared only by the delayed
    /// WaitForBool or by the Resume option.
    /// </summary>
    public bool isShopOpen;
    private void Awake()
    {
        Game_UI.Inst = this;
    }

    void Start()
    {
        // GetInt returns 0 when the key is missing, so the label shows 0 until a coin value has
        // been stored.
        Coin.text = "" + PlayerPrefs.GetInt("Coin");
        SoundManager.Inst.PlayBG(1);
    }

    /// <summary>
    /// The popup becomes visible only by scaling from 0 to 1 over 0.1 s, so popups must start at
    /// scale zero to appear hidden. Blk_layer is enabled at once.
    /// </summary>
    internal void Open_Popup(GameObject G)
    {
        Blk_layer.SetActive(true);
        iTween.ScaleTo(G, iTween.Hash("x", 1, "y", 1, "time", 0.1f, "easetype", "linear"));
    }
    internal void Close_Popup(GameObject G)
    {
        iTween.ScaleTo(G, iTween.Hash("x", 0, "y", 0, "time", 0.1f, "easetype", "linear"));
        Blk_layer.SetActive(false);

        // Only the shop sets Clk.Inst.Power_bool, and only 0.5 s after the close starts.
        if (G.name == "Shop")
        {
            StartCoroutine(wait_powerbool());
        }

    }


    public void On_Clk_Btns(string s)
    {
        isShopOpen = true;
        // Arrow tweens are paused before the popup scales in, so nothing moves while either popup
        // is open.
        Freeze_Arrows();
        switch (s)
        {

            case "Pause":
                Open_Popup(Pause);
                AI.Inst.isPause = true;
                break;
            case "Shop":
                Open_Popup(Shop);
                AI.Inst.isPause = true;
                break;
        }
    }
    IEnumerator wait_powerbool()
    {
        yield return new WaitForSeconds(0.5f);
        Clk.Inst.Power_bool = true;
    }

    /// <summary>
    /// Arrows resume at once, but isPause and isShopOpen stay set for 0.5 s in WaitForBool, which
    /// outlasts the 0.1 s shrink.
    /// </summary>
    public void On_Clk_Close(string s)
    {
        StartCoroutine(WaitForBool());
        Resume_Arrows();
        switch (s)
        {

            case "Pause":
                Close_Popup(Pause);
              break;
            case "Shop":
                Close_Popup(Shop);
                break;
        }
    }
    IEnumerator WaitForBool()
    {
        yield return new WaitForSeconds(0.5f);
        isShopOpen = false;
        AI.Inst.isPause = false;
        AI.Inst.ShootArrow();
    }

    public void On_Clk_Option(string s)
    {
        switch (s)
        {

            case "Home":
                SceneManager.LoadScene("Menu");
                break;
            // Unlike On_Clk_Close, this path clears the flags with no delay and calls ShootArrow
            // before isPause is set to false.
            case "Resume":
                Close_Popup(Pause);
                isShopOpen = false;
                AI.Inst.ShootArrow();
                AI.Inst.isPause = false;
                Resume_Arrows();
                break;
            case "Reload":
                SceneManager.LoadScene("Game");
                break;

        }
    }
    /// <summary>
    /// Powers 1 to 9 cost 1000 coins and call Clk.Inst.For_Power. Power 10 costs 10000 and calls
    /// For_Power_Main. Each power passes its own float value. On success the shop closes, which
    /// also schedules Power_bool, then play resumes and Update_Coin runs as a coroutine to deduct
    /// the cost. On failure the shop stays open and paused. Any other number does nothing.
    /// </summary>
    public void On_Clk_Power(int powerNumber)
    {
        
        switch (powerNumber)
        {
            case 1:
                // Example: with 999 coins and powerNumber 3, this test fails, and the warning is
                // placed at Not_Enough_Pos[2].
                if (PlayerPrefs.GetInt("Coin")>= 1000)
                {
                    Resume_Arrows();
                    Close_Popup(Shop);
                    AI.Inst.isPause = false;
                    AI.Inst.ShootArrow();
                    StartCoroutine(AI.Inst.Update_Coin(1000, "minus"));
                    Clk.Inst.For_Power(1, -19);
                    
                }
                else {
                    // The warning is moved next to the button that was tapped, using the
                    // zero-based slot.
                    Not_Enough.transform.localPosition = Not_Enough_Pos[powerNumber - 1];
                    Not_Enough.SetActive(true);
                    StartCoroutine(Hide_Not_Enough());
                }
                break;
            case 2:
                if (PlayerPrefs.GetInt("Coin")>= 1000)
                {
                    Resume_Arrows();
                    Close_Popup(Shop);
                    AI.Inst.isPause = false;
                    AI.Inst.ShootArrow();
                    StartCoroutine(AI.Inst.Update_Coin(1000, "minus"));
                    Clk.Inst.For_Power(2, -9.2f);
                }
                else {
                    Not_Enough.transform.localPosition = Not_Enough_Pos[powerNumber - 1];
                    Not_Enough.SetActive(true);
                    StartCoroutine(Hide_Not_Enough());
                }
                break;
            case 3:
                if (PlayerPrefs.GetInt("Coin")>= 1000)
                {
                    Resume_Arrows();
                    Close_Popup(Shop);
                    AI.Inst.isPause = false;
                    AI.Inst.ShootArrow();
                    StartCoroutine(AI.Inst.Update_Coin(1000, "minus"));
                    Clk.Inst.For_Power(3, -20.9f);
                }
                else {
                    Not_Enough.transform.localPosition = Not_Enough_Pos[powerNumber - 1];
                    Not_Enough.SetActive(true);
                    StartCoroutine(Hide_Not_Enough());
                }
                break;

            case 4:
                if (PlayerPrefs.GetInt("Coin")>= 1000)
                {
                    Resume_Arrows();
                    Close_Popup(Shop);
                    AI.Inst.isPause = false;
                    AI.Inst.ShootArrow();
                    StartCoroutine(AI.Inst.Update_Coin(1000, "minus"));
                    Clk.Inst.For_Power(4, -14);
                }
                else {
                    Not_Enough.transform.localPosition = Not_Enough_Pos[powerNumber - 1];
                    Not_Enough.SetActive(true);
                    StartCoroutine(Hide_Not_Enough());
                }
                break;

            case 5:
                if (PlayerPrefs.GetInt("Coin")>= 1000)
                {
                    Resume_Arrows();
                    Close_Popup(Shop);
                    AI.Inst.isPause = false;
                    AI.Inst.ShootArrow();
                    StartCoroutine(AI.Inst.Update_Coin(1000, "minus"));
                    Clk.Inst.For_Power(5, 14);
                }
                else {
                    Not_Enough.transform.localPosition = Not_Enough_Pos[powerNumber - 1];
                    Not_Enough.SetActive(true);
                    StartCoroutine(Hide_Not_Enough());
                }
                break;
            case 6:
                if (PlayerPrefs.GetInt("Coin")>= 1000)
                {
                    Resume_Arrows();
                    Close_Popup(Shop);
                    AI.Inst.isPause = false;
                    AI.Inst.ShootArrow();
                    StartCoroutine(AI.Inst.Update_Coin(1000, "minus"));
                    Clk.Inst.For_Power(6, 29.5f);
                }
                else {
                    Not_Enough.transform.localPosition = Not_Enough_Pos[powerNumber - 1];
                    Not_Enough.SetActive(true);
                    StartCoroutine(Hide_Not_Enough());
                }
                break;
            case 7:
                if (PlayerPrefs.GetInt("Coin")>= 1000)
                {
                    Resume_Arrows();
                    Close_Popup(Shop);
                    AI.Inst.isPause = false;
                    AI.Inst.ShootArrow();
                    StartCoroutine(AI.Inst.Update_Coin(1000, "minus"));
                    Clk.Inst.For_Power(7, -34);
                }
                else {
                    Not_Enough.transform.localPosition = Not_Enough_Pos[powerNumber - 1];
                    Not_Enough.SetActive(true);
                    StartCoroutine(Hide_Not_Enough());
                }
                break;
            case 8:
                if (PlayerPrefs.GetInt("Coin")>= 1000)
                {
                    Resume_Arrows();
                    Close_Popup(Shop);
                    AI.Inst.isPause = false;
                    AI.Inst.ShootArrow();
                    StartCoroutine(AI.Inst.Update_Coin(1000, "minus"));
                    Clk.Inst.For_Power(8, -21);
                }
                else
                {
                    Not_Enough.transform.localPosition = Not_Enough_Pos[powerNumber - 1];
                    Not_Enough.SetActive(true);
                    StartCoroutine(Hide_Not_Enough());
                }
                break;
            case 9:
                if (PlayerPrefs.GetInt("Coin") >= 1000)
                {
                    Resume_Arrows();
                    Close_Popup(Shop);
                    AI.Inst.isPause = false;
                    AI.Inst.ShootArrow();
                    StartCoroutine(AI.Inst.Update_Coin(1000, "minus"));
                    Clk.Inst.For_Power(9, -18f);
                }
                else
                {
                    Not_Enough.transform.localPosition = Not_Enough_Pos[powerNumber - 1];
                    Not_Enough.SetActive(true);
                    StartCoroutine(Hide_Not_Enough());
                }
                break;
            case 10:
                // This is the only tier with a 10000 threshold, so a balance between 1000 and 9999
                // can buy powers 1 to 9 but not this one.
                if (PlayerPrefs.GetInt("Coin") >= 10000)
                {
                    Resume_Arrows();
                    Close_Popup(Shop);
                    AI.Inst.isPause = false;
                    AI.Inst.ShootArrow();
                    StartCoroutine(AI.Inst.Update_Coin(10000, "minus"));
                    Clk.Inst.For_Power_Main(10, -28f);
                }
                else
                {
                    Not_Enough.transform.localPosition = Not_Enough_Pos[powerNumber - 1];
                    Not_Enough.SetActive(true);
                    StartCoroutine(Hide_Not_Enough());
                }
                break;
        }

    }

    /// <summary>
    /// Entries can be null after ON_Win destroys arrows, because destroyed Unity objects compare
    /// equal to null. The null checks skip those entries.
    /// </summary>
    public void Freeze_Arrows()
    {
        for (int i = 0; i < AI.Inst.AI_Arrows.Count; i++)
        {
            if (AI.Inst.AI_Arrows[i] != null)
            {
                iTween.Pause(AI.Inst.AI_Arrows[i]);
            }
        }
        for (int j = 0; j < Clk.Inst.PLayer_Arrows.Count; j++)
        {
            if (Clk.Inst.PLayer_Arrows[j] != null)
            {
                iTween.Pause(Clk.Inst.PLayer_Arrows[j]);
            }
        }
    }

    /// <summary>
    /// This mirrors Freeze_Arrows with the same null checks, and resumes every tween the other
    /// method paused.
    /// </summary>
    public void Resume_Arrows()
    {
        for (int i = 0; i < AI.Inst.AI_Arrows.Count; i++)
        {
            if (AI.Inst.AI_Arrows[i] != null)
            {
                iTween.Resume(AI.Inst.AI_Arrows[i]);
            }
        }
        for (int j = 0; j < Clk.Inst.PLayer_Arrows.Count; j++)
        {
            if (Clk.Inst.PLayer_Arrows[j] != null)
            {
                iTween.Resume(Clk.Inst.PLayer_Arrows[j]);
            }
        }
    }


    /// <summary>
    /// Sets both pause flags and nothing here clears them, so play stays stopped. Every arrow
    /// object is destroyed, but the lists keep their null entries.
    /// </summary>
    internal void ON_Win()
    {
        SoundManager.Inst.PlaySFX(2);
        // The interstitial request is made before the win panels are shown.
        AdmobController.instance.ShowInterstitial();
        Btns.SetActive(false);
        Win_Can.SetActive(true);
        Win.SetActive(true);
        AI.Inst.isPause = true;
        isShopOpen = true;
        for (int i = 0; i < AI.Inst.AI_Arrows.Count; i++)
        {
            if (AI.Inst.AI_Arrows[i] != null)
            {
                Destroy(AI.Inst.AI_Arrows[i]);
            }
        }
        for (int j = 0; j < Clk.Inst.PLayer_Arrows.Count; j++)
        {
            if (Clk.Inst.PLayer_Arrows[j] != null)
            {
                Destroy(Clk.Inst.PLayer_Arrows[j]);
            }
        }
    }

    public void OnCLk_Reward()
    {
        AdmobController.instance.ShowRewardBasedVideo();
    }

    /// <summary>
    /// Each failed purchase starts its own timer. After a second failure within 0.5 s, the earlier
    /// timer hides the warning early.
    /// </summary>
    IEnumerator Hide_Not_Enough()
    {
        yield return new WaitForSeconds(0.5f);
        Not_Enough.SetActive(false);
    }

}

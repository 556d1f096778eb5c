/*
 * Drives the opposing archer as a singleton reached through Inst. Start records the left heads'
 * positions and fires once. After that, ShootArrow and Wait_F call each other every 3 seconds
 * until isPause is set. Each arrow spawns at a random Head_List entry and drifts linearly to one
 * fixed point. The same object spawns short-lived flames at indexed spots and animates coin
 * changes that are saved in PlayerPrefs.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class AI : MonoBehaviour
{
    public static AI Inst;
    public GameObject Arrow;
    public bool isPause;
    public Transform Main_head;
    public GameObject divo;
    public GameObject Flame_;

    public List<Vector3> POs_Aag = new List<Vector3>();

    public List<Vector3> Head_List = new List<Vector3>();

    public List<Transform> __Rawan_Head__Left = new List<Transform>();
    public List<Transform> __Rawan_Head__Right = new List<Transform>();
    public List<Vector3> Left_Heads_Pos = new List<Vector3>();
    public List<Vector3> Right_Heads_Pos = new List<Vector3>();

    public List<Transform> __Rawan_Head___L__POSITION = new List<Transform>();
    public List<Transform> __Rawan_Head___R__POSITION = new List<Transform>();
    public List<Vector3> ____L_Head_POSITION = new List<Vector3>();

    public List<GameObject> AI_Arrows = new List<GameObject>();

    private void Awake()
    {
        Inst = this;
    }

    void Start()
    {
        for (int i = 0; i < __Rawan_Head__Left.Count; i++)
        {
            Left_Heads_Pos.Add(__Rawan_Head__Left[i].position);
        }
        ShootArrow();
    }

    public void ShootArrow()
    {
        // The int overload excludes the upper bound, so Pos runs from 0 to 8 and Head_List needs
        // at least nine entries.
        int Pos = Random.Range(0, 9);
        GameObject arrow = Instantiate(Arrow, Head_List[Pos], Quaternion.Euler(0, 0, 210));
        // Target and duration are fixed: every enemy arrow reaches world point (-7.65, -3.03)
        // after 10 seconds, whichever head it left from.
        iTween.MoveTo(arrow, iTween.Hash("x", -7.65f, "y", -3.03f, "time", 10f, "easetype", "linear"));
        AI_Arrows.Add(arrow);

        // Each shot stops a timer still pending and schedules the next after 3 seconds, so one loop
        // runs. The loop ends once isPause is true when the timer fires, and clearing isPause later
        // does not restart it.
        StopCoroutine("Wait_F");
        StartCoroutine("Wait_F", 3f);
    }

    IEnumerator Wait_F(float sec)
    {
        yield return new WaitForSeconds(sec);
        if (!isPause)
        {
            ShootArrow();
        }
    }

    internal void Generate_Flame(int n)
    {
        GameObject flame = Instantiate(Flame_, POs_Aag[n], Quaternion.Euler(40, -90, 0));
        Destroy(flame, 1f);
    }

    /// <summary>
    /// Steps the stored coin total, updating the label at each step and saving to PlayerPrefs only
    /// after the loop ends, so a run that is stopped part way leaves the saved value unchanged.
    /// Steps are whole: minus with n = 27 runs five steps of 5, for -25. An unknown mode string
    /// does nothing.
    /// </summary>
    public IEnumerator Update_Coin(int n, string s)
    {
        switch (s)
        {
            case "minus":

                int coin_Minus = PlayerPrefs.GetInt("Coin");
                for (int i = 0; i < n / 5; i++)
                {
                    coin_Minus -= 5;
                    Game_UI.Inst.Coin.text = "" + coin_Minus;
                    yield return new WaitForSeconds(0.000001f);
                }
                PlayerPrefs.SetInt("Coin", coin_Minus);
                break;
            case "plus":

                int coin_Plus = PlayerPrefs.GetInt("Coin");
                // Plus counts in 50s: n = 120 runs two steps, for +100.
                for (int i = 0; i < n / 50; i++)
                {
                    coin_Plus += 50;
                    Game_UI.Inst.Coin.text = "" + coin_Plus;
                    yield return new WaitForSeconds(0.000001f);
                }
                PlayerPrefs.SetInt("Coin", coin_Plus);
                break;
            case "plus_25":

                int coin_Plus_25 = PlayerPrefs.GetInt("Coin");
                for (int i = 0; i < n / 5; i++)
                {
                    coin_Plus_25 += 5;
                    Game_UI.Inst.Coin.text = "" + coin_Plus_25;
                    yield return new WaitForSeconds(0.000001f);
                }
                PlayerPrefs.SetInt("Coin", coin_Plus_25);
                break;
        }
    }
}

using UnityEngine;

public class Power_Arrow : MonoBehaviour
{
    // Launched on release like Clk.ShootArrow's arrows, and hands the release back to normal arrows.
    public void GO_()
    {
        SoundManager.Inst.PlaySFX(0);
        iTween.MoveTo(gameObject, iTween.Hash("position", Clk.Inst.End_Position.position, "time", 10f, "easetype", "linear"));
        Game_UI.Inst.isShopOpen = false;
    }

    void OnCollisionEnter2D(Collision2D col)
    {
        // n is the head's place among the side heads, left first, as in POs_Aag.
        int n = AI.Inst.__Rawan_Head__Left.IndexOf(col.transform);
        if (n < 0 && AI.Inst.__Rawan_Head__Right.Contains(col.transform))
        {
            n = AI.Inst.__Rawan_Head__Left.Count + AI.Inst.__Rawan_Head__Right.IndexOf(col.transform);
        }
        if (n >= 0)
        {
            iTween.Stop(gameObject);
            AI.Inst.Generate_Flame(n);
            // Ground_Script's trigger removes the head when it lands.
            iTween.MoveTo(col.gameObject, iTween.Hash("y", Ground_Script.Inst.transform.position.y, "time", 1f, "easetype", "linear"));
            Destroy(gameObject);
        }
    }
}

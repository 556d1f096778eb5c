/*
 * Ends the game: touching AI.Inst.Main_head calls ON_Win; other contacts do nothing.
 */
using UnityEngine;

public class Power_Arrow_Final : Power_Arrow
{
    void OnCollisionEnter2D(Collision2D col)
    {
        if (col.transform == AI.Inst.Main_head)
        {
            Game_UI.Inst.ON_Win();
        }
    }
}

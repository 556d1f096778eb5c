/*
 * Loops an object back and forth forever. It moves to local x 463 over 10 s, turns to y 180, moves
 * to x -527 over 10 s, then turns back to y 0. Each turn takes 1 s.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class HanumanDada : MonoBehaviour
{
    public GameObject hanuman;
    void Start()
    {
        StartCoroutine(waitForRotate());
    }

    IEnumerator waitForRotate()
    {
        iTween.MoveTo(hanuman, iTween.Hash("x", 463, "islocal", true, "time", 10f,"easetype","linear"));
        yield return new WaitForSeconds(10f);
        iTween.RotateTo(hanuman, iTween.Hash("y", 180, "islocal", true, "time", 1f, "easetype", "linear"));
        yield return new WaitForSeconds(1f);
        iTween.MoveTo(hanuman, iTween.Hash("x", -527, "islocal", true, "time", 10f, "easetype", "linear"));
        yield return new WaitForSeconds(10f);
        iTween.RotateTo(hanuman, iTween.Hash("y",0, "islocal", true, "time", 1f, "easetype", "linear"));
        yield return new WaitForSeconds(1f);
        // Starts a fresh coroutine for the next lap rather than looping in place.
        StartCoroutine(waitForRotate());
    }
}

/*
 * Destroys any object that enters this trigger if its name contains "Head", and leaves every other
 * collider alone.
 */
using UnityEngine;
using System;

public class Ground_Script : MonoBehaviour {

    public static Ground_Script Inst;

    private void Awake()
    {
        Ground_Script.Inst = this;
    }
    void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.name.Contains("Head"))
        {
            Destroy(collision.gameObject);
        }
    }
}

using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class AI_Arrow : MonoBehaviour
{
    public static AI_Arrow Inst;

    public GameObject Ram_obj;
    public Color c1, c2;
    public GameObject ram_text;

    private void Awake()
    {
        Inst = this;
    }

    void Start()
    {
        Ram_obj = GameObject.Find("ram");
        ram_text = GameObject.Find("Ram_PopUp_Text");
    }

    IEnumerator OnCollisionEnter2D(Collision2D col)
    {
        if (col.gameObject.tag == "Ram")
        {
            SoundManager.Inst.PlaySFX(3);
            iTween.Stop(gameObject);
            // Scaling to zero hides the arrow without destroying it. The countdown runs on AI, so
            // the coins are saved even when the arrow is destroyed before it ends.
            transform.localScale = Vector3.zero;
            ram_text.GetComponent<Text>().text = "-25";
            ram_text.GetComponent<Animation>().Play();
            Ram_obj.GetComponent<Animation>().Play();
            yield return AI.Inst.StartCoroutine(AI.Inst.Update_Coin(25, "minus"));
            Destroy(gameObject);
        }
    }
}

/*
 * Aims and fires the player's bow. While the mouse button is held, the raycast hit under the
 * cursor turns this transform within a limited angle. On release, it fires a plain arrow when the
 * shop is closed. Otherwise it launches the power arrow that For_Power or For_Power_Main prepared
 * in Power_, provided Power_bool has been set. Every spawned arrow is parented to this transform
 * and listed in PLayer_Arrows.
 */
using System.Collections.Generic;
using UnityEngine;

public class Clk : MonoBehaviour
{
    public static Clk Inst;
    public GameObject[] Arrow;
    public Transform Start_Position, End_Position;
    Ray mouseRay;
    RaycastHit rayHit;
    float posX, posY;
    public GameObject Power_;
    public bool Power_bool;

    public List<GameObject> PLayer_Arrows = new List<GameObject>();

    private void Awake()
    {
        Inst = this;
    }

    void Update()
    {
        if (Input.GetMouseButton(0))
        {
            prepareArrow();
        }
        if (Input.GetMouseButtonUp(0))
        {
            if (!Game_UI.Inst.isShopOpen)
            {
                // The arrow's own rotation is fixed at 28 degrees whatever the aim, and its path
                // ends at End_Position's position at the moment it is fired.
                ShootArrow(0, 28);
            }
            else if (Power_bool && Power_ != null)
            {
                // The name set by For_Power_Main contains Main and the one set by For_Power does
                // not, so the name chooses which component's GO_ runs.
                if (Power_.name.Contains("Main"))
                {
                    Power_.GetComponent<Power_Arrow_Final>().GO_();
                }
                else
                {
                    Power_.GetComponent<Power_Arrow>().GO_();
                }
                Power_bool = false;
            }
        }
    }

    internal void ShootArrow(int arr_Pos, float rot)
    {
        SoundManager.Inst.PlaySFX(0);
        GameObject arrow = Instantiate(Arrow[arr_Pos], Start_Position.position, Start_Position.rotation);
        arrow.transform.rotation = Quaternion.Euler(0, 0, rot);
        arrow.transform.SetParent(transform);
        arrow.name = "Player";
        PLayer_Arrows.Add(arrow);
        iTween.MoveTo(arrow, iTween.Hash("position", End_Position.position, "time", 10f, "easetype", "linear"));
    }

    public void For_Power(int arr_Pos, float rot)
    {
        Power_ = Instantiate(Arrow[arr_Pos], Start_Position.position, Start_Position.rotation);
        PLayer_Arrows.Add(Power_);
        Power_.transform.rotation = Quaternion.Euler(0, 0, rot);
        Power_.transform.SetParent(transform);
        Power_.name = "Player_Power";
    }

    public void For_Power_Main(int arr_Pos, float rot)
    {
        Power_ = Instantiate(Arrow[arr_Pos], Start_Position.position, Start_Position.rotation);
        PLayer_Arrows.Add(Power_);
        Power_.transform.rotation = Quaternion.Euler(0, 0, rot);
        Power_.transform.SetParent(transform);
        Power_.name = "Player_Power_Main";
    }


    public void prepareArrow()
    {
        mouseRay = Camera.main.ScreenPointToRay(Input.mousePosition);
        // A 3D collider must lie under the cursor; without a hit the aim stays as it was.
        if (Physics.Raycast(mouseRay, out rayHit, 1000f))
        {
            posX = rayHit.point.x;
            posY = rayHit.point.y;
            var dir = new Vector2(transform.position.x - posX, transform.position.y - posY);
            // Angles outside (-1.5, 14] after the +150 offset are ignored, which keeps the last
            // valid aim.
            float angle = Mathf.Atan2(dir.y, dir.x) * Mathf.Rad2Deg;
            angle = angle + 150f;
            // Example: dir = (-1, -0.9) gives about -138 degrees, or 12 after the offset, so it is
            // applied; dir = (-1, -1) gives 15 and is ignored.
            if (angle <= 14 && angle > -1.5f)
            {
                transform.eulerAngles = new Vector3(0, 0, angle);
            }
        }
    }
}

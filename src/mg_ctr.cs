/*
 * Turns a drag on this object's collider into a move order for mg_g.p_ctr, and on release sends
 * p_ctr to its own position.
 */
using UnityEngine;

public class mg_ctr : MonoBehaviour {

    public static mg_ctr GetInst = null;

    public Transform movePoint; // 찍은 포인트 위치
    public LineRenderer moveLine; // 움직임 보여줄 라인

    public Vector3 inputPos = Vector3.zero;

    public void Awake()
    {
        GetInst = this;
    }

    private void OnMouseDown()
    {
        inputPos = Input.mousePosition;
    }

    private void OnMouseDrag()
    {
        // Within 10 pixels of the press the marker is hidden and the line collapsed. Beyond that,
        // 85 pixels make one unit, so a drag 170 right and 85 up targets (2, 0, 1) from the
        // player.
        if (Vector2.Distance(inputPos, Input.mousePosition) < 10.0f)
        {
            movePoint.gameObject.SetActive(false);
            moveLine.SetPosition(0, Vector3.zero);
            moveLine.SetPosition(1, Vector3.zero);
        }
        else
        {
            Vector2 ff = (Input.mousePosition - inputPos) / 85;
            movePoint.position = mg_g.GetInst.p_ctr.transform.position + new Vector3(ff.x, 0, ff.y);
            mg_g.GetInst.p_ctr.func_move(movePoint.position);
        }
    }

    private void OnMouseUp()
    {
        mg_g.GetInst.p_ctr.func_move(mg_g.GetInst.p_ctr.transform.position);
    }
}

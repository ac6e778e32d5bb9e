/*
 * Writes general, reward and kill messages to three labels at full alpha; the Sendgm RPC builds a
 * kill line from two view IDs resolved through mg_g.
 */
using UnityEngine;

public class mg_msg : Photon.MonoBehaviour
{
    public static mg_msg GetInst = null;

    public UILabel[] msgLabel;          // 0 : 일반 메시지, 1 : 보상 메시지, 2 : 킬 메시지

    void Awake()
    {
        GetInst = this;
    }

    public void setMsg_0(string value)
    {
        show(0, value);
    }

    public void setMsg_2(string value)
    {
        // Writes label 1, the reward slot.
        show(1, value);
    }

    void show(int index, string value)
    {
        msgLabel[index].text = value;
        msgLabel[index].alpha = 1;
    }

    [PunRPC]
    void Sendgm(int value, int value2, int multi, int multiImg, bool flag)
    {
        string s = gmName(value) + " -> " + gmName(value2);
        // multi 2 appends (3연속 처치); 0 appends nothing.
        if (multi > 0) s = s + " (" + (multi + 1) + "연속 처치)";
        show(2, s);
    }

    string gmName(int viewID)
    {
        p_ctr p = mg_g.GetInst.searchTarget(viewID);
        if (p == null) return string.Empty;
        // An unresolved view ID yields an empty name; an empty objectName falls back to the
        // GameObject name.
        return p.objectName.Length > 0 ? p.objectName : p.name;
    }
}

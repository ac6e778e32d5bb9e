/*
 * Picker row whose select equips its code into the slot chosen by mg_rune.invenOpen, or shows an
 * error if no slot is selected.
 */
using UnityEngine;

public class runeInvenList : MonoBehaviour
{
    public UILabel[] label;
    public UISprite[] sprite;
    public string code = string.Empty;
    public void select()
    {
        if (mg_rune.GetInst.selectSlot.Length > 0)
        {
            mg_rune.GetInst.runeEquip(mg_b.GetInst.e(mg_rune.GetInst.selectSlot), mg_b.GetInst.e(this.code));
        }
        else
        {
            mg_msg.GetInst.setMsg_0("룬 페이지 오류.");
        }
    }
}

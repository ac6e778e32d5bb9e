/*
 * Shop rune row: btn_buy opens mg_store's rune confirmation with its code and three label texts.
 */
using UnityEngine;

public class store_rune_list : MonoBehaviour
{
    public UILabel[] label;
    public UISprite[] sprite;
    public string code = string.Empty;

    public void btn_buy()
    {
        mg_store.GetInst.bc_open_2(this.label[0].text, this.code, this.label[1].text, this.label[2].text);
    }
}

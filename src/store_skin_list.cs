/*
 * Skin row: btn_buy opens mg_store's confirmation, using sprite[0]'s name as the code.
 */
using UnityEngine;

public class store_skin_list : MonoBehaviour
{
    public UILabel[] label;
    public UISprite[] sprite;

    public void btn_buy()
    {
        mg_store.GetInst.bc_open(this.label[0].text, this.sprite[0].spriteName, this.label[1].text, this.label[2].text);
    }
}

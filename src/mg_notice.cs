/*
 * Lists notices. Start dims and blanks every label, then sends request 6. func_rs writes each
 * row's text and URL and restores full alpha. notice_click opens a row's URL only when both its
 * text and URL are non-empty.
 */
using UnityEngine;
using LitJson;

public class mg_notice : MonoBehaviour {

    public static mg_notice GetInst = null;

    public UILabel[] noticeLabel;

    public string[] noticeUrl;

    public void Awake()
    {
        GetInst = this;
    }

    private void Start()
    {
        for (int i = 0; i < noticeLabel.GetLength(0); i++)
        {
            noticeLabel[i].alpha = 0.5f;
            noticeLabel[i].text = string.Empty;
        }

        //공지사항
        noticeFunc();
    }

    public void notice_click(string value)
    {
        int index = System.Convert.ToInt32(value);

        if (noticeLabel[index].text.Length > 0 && noticeUrl[index].Length > 0)
        {
            Application.OpenURL(noticeUrl[index]);
        }
    }

    public void noticeFunc()
    {
        int index = 6;
        if (mg_url.GetInst.csw[index]) return;

        mg_url.GetInst.helper.send(index, mg_url.GetInst.baseURL + mg_url.GetInst.urlList[index], null);
        mg_url.GetInst.csw[index] = true;
    }

    public void func_rs(int index, JsonData json)
    {
        if (mg_b.GetInst.jsonCheck(index, json)) return;

        // Rows are written by position, so the reply must not have more rows than noticeLabel and
        // noticeUrl; a true result from jsonCheck stops before this loop.
        for (int i = 0; i < json.Count; i++)
        {
            JsonData data = json[i];

            noticeLabel[i].text = data[0].ToString();
            noticeUrl[i] = data[1].ToString();
            noticeLabel[i].alpha = 1;
        }
    }
}

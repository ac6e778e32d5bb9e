/*
 * Runs the login screen. Start restores the saved credentials and the music setting from
 * PlayerPrefs, and the buttons toggle those settings or switch between the layouts allObj[0] and
 * allObj[1]. Btn_lg_ok sends its form fields through mg_url's helper, and so does Btn_reg_ok.
 * func_rs1 and func_rs0 map the first field of the reply's first row to a message. Each request is
 * guarded by mg_url.csw at its own index (5 for login, 4 for registration), which is set right
 * after sending. A successful login fills ui's shared info arrays and loads the next scene after
 * one second.
 */
using UnityEngine;
using System.Collections;
using LitJson;
using System.Collections.Generic;

public class lg : MonoBehaviour
{
    /// <summary>
    /// Assigned in Awake so the instance is reachable as lg.GetInst.
    /// </summary>
    public static lg GetInst = null;

    public GameObject[] allObj;
    public UISprite[] allSprite;

    public UIInput[] lgInput;
    public UISprite[] lgSprite;
    public UIInput[] rgInput;


    private void Awake()
    {
        GetInst = this;
    }

    /// <summary>
    /// Both PlayerPrefs keys default to 1, so on a first run the saved id and password (empty by
    /// default) are loaded into the inputs and the music plays.
    /// </summary>
    private void Start()
    {
        //아이디 비밀번호 저장
        if (PlayerPrefs.GetInt("userInfoStore", 1) == 0)
        {
            // lgSprite[0] is the remember-credentials checkmark; Btn_uis toggles its enabled state
            // and func_rs1 reads it before saving.
            lgSprite[0].enabled = false;
        }
        else
        {
            lgInput[0].value = PlayerPrefs.GetString("userId", string.Empty);
            lgInput[1].value = PlayerPrefs.GetString("userPass", string.Empty);

            lgSprite[0].enabled = true;
        }

        //소리 여부
        if (PlayerPrefs.GetInt("login_bgm", 1) == 0)
        {
            // allSprite[0] mirrors the music setting, and Btn_bgm decides which way to toggle by
            // reading this sprite, not PlayerPrefs.
            ui.GetInst.audioTemp.Stop();
            allSprite[0].enabled = false;
        }
        else
        {
            ui.GetInst.audioTemp.Play();
            allSprite[0].enabled = true;
        }

        //레이아웃 초기화
        allObj[0].SetActive(true);
        // Start always opens on allObj[0] with allObj[1] hidden, the same state Btn_cancel
        // restores.
        allObj[1].SetActive(false);
    }

    public void Btn_bgm()
    {
        // Flips the sprite and writes the matching login_bgm value so the next Start restores the
        // same choice.
        if (!allSprite[0].enabled)
        {
            allSprite[0].enabled = true;
            PlayerPrefs.SetInt("login_bgm", 1);

            ui.GetInst.audioTemp.Play();
        }
        else
        {
            allSprite[0].enabled = false;
            PlayerPrefs.SetInt("login_bgm", 0);

            ui.GetInst.audioTemp.Stop();
        }
    }

    /// <summary>
    /// 로그인
    /// </summary>
    public void Btn_lg_ok()
    {
        int index = 5;
        // csw[5] is set after the send below, so further presses return here while it stays true.
        if (mg_url.GetInst.csw[index]) return;

        // The id and password go through mg_b.e and are kept in ui.info[0] and [1]; func_rs1 and
        // mg_attend.attendFunc reuse these stored values.
        ui.GetInst.info[0] = mg_b.GetInst.e(lgInput[0].value);
        ui.GetInst.info[1] = mg_b.GetInst.e(lgInput[1].value);

        mg_msg.GetInst.setMsg_0("로그인 시도중입니다. 잠시만 기다려주세요.");

        Dictionary<string, string> hash = new Dictionary<string, string>();
        hash.Add("i1", ui.GetInst.info[0]);
        hash.Add("i2", ui.GetInst.info[1]);

        // The endpoint is baseURL plus urlList at the same index as the busy flag, with the fields
        // sent as i1 and i2.
        mg_url.GetInst.helper.send(index, mg_url.GetInst.baseURL + mg_url.GetInst.urlList[index], hash);
        mg_url.GetInst.csw[index] = true;
    }

    public void func_rs1(int index, JsonData json)
    {
        // A null or empty reply shows code 1 followed by the index squared in "#00000" format,
        // e.g. index 5 gives 25 and "Error_No.100025".
        if (json == null || json.Count == 0) { mg_msg.GetInst.setMsg_0("Error_No.1" + (index * index).ToString("#00000")); return; }

        JsonData data = json[0];

        // Only the first row is read. Its first field is the status, and an empty value takes the
        // success path, which copies fields 1 to 5 into ui.info, xinfo and cinfo.
        if (data[0].ToString().Equals(string.Empty))
        {
            mg_msg.GetInst.setMsg_0("로그인이 완료되었습니다. 게임에 입장합니다.");

            ui.GetInst.info[2] = data[1].ToString();
            ui.GetInst.info[3] = data[2].ToString();

            ui.GetInst.xinfo[0] = data[3].ToString();

            ui.GetInst.cinfo[0] = data[4].ToString();
            ui.GetInst.cinfo[1] = data[5].ToString();

            if (lgSprite[0].enabled)
            {
                // Credentials are written only while the checkmark is on, with the stored info
                // values passed through mg_b.d_str first.
                PlayerPrefs.SetString("userId", mg_b.GetInst.d_str(ui.GetInst.info[0]));
                PlayerPrefs.SetString("userPass", mg_b.GetInst.d_str(ui.GetInst.info[1]));
            }
            // Marks the login slot busy again so Btn_lg_ok returns early while the scene load is
            // pending.
            mg_url.GetInst.csw[5] = true;

            // The one-second wait keeps the completion message visible before mg_sl loads the
            // scene.
            StartCoroutine(Delay());
        }
        else if (data[0].ToString().Equals("empty_id"))
        {
            mg_msg.GetInst.setMsg_0("계정이름을 입력해주세요.");
        }
        else if (data[0].ToString().Equals("empty_pass"))
        {
            mg_msg.GetInst.setMsg_0("비밀번호를 입력해주세요.");
        }
        else if (data[0].ToString().Equals("not_exist"))
        {
            mg_msg.GetInst.setMsg_0("계정이름 또는 비밀번호가 틀립니다.");
        }
        else
        {
            // Unrecognised status strings fall to code 2 with the same squared index,
            // "Error_No.200025" for index 5.
            mg_msg.GetInst.setMsg_0("Error_No.2" + (index * index).ToString("#00000"));
        }
    }

    private IEnumerator Delay()
    {
        yield return new WaitForSeconds(1);

        mg_sl.GetInst.sceneLoad();
    }

    public void Btn_uis()
    {
        if (!lgSprite[0].enabled)
        {
            lgSprite[0].enabled = true;
            PlayerPrefs.SetInt("userInfoStore", 1);
        }
        else
        {
            // Turning the option off also blanks the saved id and password instead of only
            // stopping future saves.
            lgSprite[0].enabled = false;
            PlayerPrefs.SetInt("userInfoStore", 0);
            PlayerPrefs.SetString("userId", string.Empty);
            PlayerPrefs.SetString("userPass", string.Empty);
        }
    }

    public void Btn_reg()
    {
        allObj[0].SetActive(false);
        allObj[1].SetActive(true);
    }

    public void Btn_search()
    {
        mg_msg.GetInst.setMsg_0("준비중 입니다.");
    }

    /// <summary>
    /// 회원가입
    /// </summary>
    public void Btn_reg_ok()
    {
        // Registration uses request slot 4, so its error codes read "Error_No.100016" or
        // "Error_No.200016" because 4 squared is 16.
        int index = 4;
        if (mg_url.GetInst.csw[index]) return;

        mg_msg.GetInst.setMsg_0("가입 요청중입니다. 잠시만 기다려주세요.");

        Dictionary<string, string> hash = new Dictionary<string, string>();
        // The five registration inputs each go through mg_b.e and are sent as i1 to i5 in rgInput
        // order.
        hash.Add("i1", mg_b.GetInst.e(rgInput[0].value));
        hash.Add("i2", mg_b.GetInst.e(rgInput[1].value));
        hash.Add("i3", mg_b.GetInst.e(rgInput[2].value));
        hash.Add("i4", mg_b.GetInst.e(rgInput[3].value));
        hash.Add("i5", mg_b.GetInst.e(rgInput[4].value));

        mg_url.GetInst.helper.send(index, mg_url.GetInst.baseURL + mg_url.GetInst.urlList[index], hash);
        mg_url.GetInst.csw[index] = true;
    }

    public void func_rs0(int index, JsonData json)
    {
        if (json == null || json.Count == 0) { mg_msg.GetInst.setMsg_0("Error_No.1" + (index * index).ToString("#00000")); return; }

        JsonData data = json[0];
        
        // On success Btn_cancel returns to the login layout and every rgInput is cleared, so the
        // form is blank when reopened.
        if (data[0].ToString().Equals(string.Empty))
        {
            mg_msg.GetInst.setMsg_0("가입이 완료되었습니다.");

            this.Btn_cancel();

            for (int i = 0; i < rgInput.GetLength(0); i++)
            {
                rgInput[i].value = string.Empty;
            }
        }
        else if (data[0].ToString().Equals("empty_id"))
        {
            // The client does no checks of its own before sending; each remaining branch maps one
            // status string from the reply to its message.
            mg_msg.GetInst.setMsg_0("계정이름을 입력해주세요.");
        }
        else if (data[0].ToString().Equals("empty_pass"))
        {
            mg_msg.GetInst.setMsg_0("비밀번호를 입력해주세요.");
        }
        else if (data[0].ToString().Equals("empty_passc"))
        {
            mg_msg.GetInst.setMsg_0("비밀번호 확인을 입력해주세요.");
        }
        else if (data[0].ToString().Equals("empty_email"))
        {
            mg_msg.GetInst.setMsg_0("이메일을 입력해주세요.");
        }
        else if (data[0].ToString().Equals("empty_name"))
        {
            mg_msg.GetInst.setMsg_0("닉네임을 입력해주세요.");
        }
        else if (data[0].ToString().Equals("differ_pass"))
        {
            mg_msg.GetInst.setMsg_0("비밀번호와 비밀번호 확인이 다릅니다.");
        }
        else if (data[0].ToString().Equals("invalid_name"))
        {
            mg_msg.GetInst.setMsg_0("닉네임은 한글, 숫자, 영어만 사용 가능합니다.");
        }
        else if (data[0].ToString().Equals("invalid_email"))
        {
            mg_msg.GetInst.setMsg_0("잘못된 이메일 형식입니다.");
        }
        else if (data[0].ToString().Equals("exist_id"))
        {
            mg_msg.GetInst.setMsg_0("아이디가 존재합니다.");
        }
        else if (data[0].ToString().Equals("exist_name"))
        {
            mg_msg.GetInst.setMsg_0("중복된 닉네임 입니다.");
        }
        else if (data[0].ToString().Equals("not_more_register"))
        {
            mg_msg.GetInst.setMsg_0("하루 회원가입 제한 횟수를 초과하였습니다.");
        }
        else
        {
            mg_msg.GetInst.setMsg_0("Error_No.2" + (index * index).ToString("#00000"));
        }
    }

    public void Btn_cancel()
    {
        allObj[0].SetActive(true);
        allObj[1].SetActive(false);
    }
}

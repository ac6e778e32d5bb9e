/*
 * Runs a team surrender vote that is kept in step over Photon RPCs. srdRequest, limited by a
 * 60-second cooldown, broadcasts SendRequest so teammates open the vote panel, and casts the
 * requester's yes vote. Each vote goes out through SendBtn and is tallied on every teammate's
 * client. Update drains a 30-second bar; when it empties, the vote either triggers srdExcute,
 * which broadcasts Sendsrd for the team's Nx objects, or is reset. The counters are strings
 * written with mg_b.GetInst.e and read with d_int or d_float.
 */
using UnityEngine;
using System.Collections;

public class mg_srd : Photon.MonoBehaviour
{

    public GameObject[] srdObj;
    public UILabel[] srdLabel;
    public UISprite[] srdSprite;

    //시간 관리
    public double requestTime = 0; //1분에 한번 항복 요청 버튼을 누를 수 있음...
    /// <summary>
    /// Shows the seconds left until srdTime divided by 30: 15 seconds left gives 0.5.
    /// </summary>
    public UIProgressBar timeBar;
    public double srdTime = 0; //1번 들어오면 30초간 찬/반을 할 수 있음...

    //어떤 팀인지 모르니까...
    bool srdsw = false;
    /// <summary>
    /// These hold the team size, the votes received and the yes votes. srdReset sets the team size
    /// and zeroes the other two.
    /// </summary>
    public string aCount = string.Empty;
    public string srdCount = string.Empty;
    public string srdTrueCount = string.Empty;

    public static mg_srd GetInst = null;
    public void Awake()
    {
        GetInst = this;
    }

    void Start()
    {
        for (int i = 0; i < srdSprite.GetLength(0); i++)
        {
            srdSprite[i].alpha = 0.2f;
            srdSprite[i].color = Color.black;
        }

        aCount = mg_b.GetInst.e("0");
        srdCount = mg_b.GetInst.e("0");
        srdTrueCount = mg_b.GetInst.e("0");
    }

    void Update()
    {
        // Every teammate's client runs this check once its panel is open, so each one decides the
        // vote on its own.
        if (srdObj[0].GetActive())
        {
            timeBar.value = System.Convert.ToSingle((srdTime - PhotonNetwork.time) / (double)30);

            //누구도 항복 결정날때까지 30초동안 버튼을 선택 안할시
            if(timeBar.value <= 0)
            {
                srdObj[0].SetActive(false);

                // Passing needs yes votes from at least two thirds of the team, rounded up: a team
                // of 5 gives ceil(3.33) = 4, and a team of 3 gives 2.
                if (Mathf.Ceil(mg_b.GetInst.d_float(aCount) * 2/3) <= mg_b.GetInst.d_float(srdTrueCount))
                {
                    srdExcute();
                }
                else
                {
                    srdReset();
                    string str = "항복 찬성이 과반수 이상이 되지않아 취소되었습니다.";
                    mg_msg.GetInst.setMsg_0(str);
                    gChat.GetInst.Send_system(str);
                }
            }
        }
    }

    /// <summary>
    /// Counts the non-null playerList entries on the local team into aCount and lights that many
    /// slots dark teal as open places. It then shows the vote buttons again and zeroes both vote
    /// counters.
    /// </summary>
    public void srdReset()
    {
        if (mg_g.GetInst.p_ctr == null)
        {
            return;
        }

        aCount = mg_b.GetInst.e("0");

        for (int i = 0; i < mg_g.GetInst.playerList.Count; i++)
        {
            if(mg_g.GetInst.playerList[i] != null && mg_g.GetInst.playerList[i].team == mg_g.GetInst.p_ctr.team)
            {
                aCount = mg_b.GetInst.e(mg_b.GetInst.d_int(aCount) + 1);
            }
        }

        for (int i = 0; i < srdSprite.GetLength(0); i++)
        {
            srdSprite[i].alpha = 0.2f;
            srdSprite[i].color = Color.black;
        }

        for (int i = 0; i < mg_b.GetInst.d_int(aCount); i++)
        {
            srdSprite[i].alpha = 1f;
            srdSprite[i].color = new Color(0.063f, 0.25f, 0.25f);
        }

        srdObj[0].SetActive(false);
        srdObj[1].SetActive(true);
        srdObj[2].SetActive(true);
        srdLabel[0].gameObject.SetActive(false);

        srdCount = mg_b.GetInst.e("0");
        srdTrueCount = mg_b.GetInst.e("0");
    }

    //항복 버튼을 누를때
    public void srdRequest()
    {
        if (mg_g.GetInst.p_ctr == null)
        {
            return;
        }

        if (PhotonNetwork.time < requestTime)
        {
            string str = "아직 항복 요청을 하실 수 없습니다. 잠시후 다시 시도해주세요.";
            mg_msg.GetInst.setMsg_0(str);
            gChat.GetInst.Send_system(str);
        }
        else
        {
            escMenu.GetInst.objClose();
            // The cooldown end and the 30-second deadline travel with the request, so teammates
            // use the sender's times.
            requestTime = PhotonNetwork.time + 60;
            srdTime = PhotonNetwork.time + 30;

            photonView.RPC("SendRequest", PhotonTargets.All, (int)mg_g.GetInst.p_ctr.team, requestTime, srdTime);

            //항복 찬성
            Btn_srd_true();
        }
    }

    [PunRPC]
    void SendRequest(int value, double time, double time2) //30초간 찬/반 할수 있음... value에 버튼 누른 사람의 팀...
    {
        if (mg_g.GetInst.p_ctr == null)
        {
            return;
        }

        // Clients on the other team ignore the request.
        if (value == (int)mg_g.GetInst.p_ctr.team)
        {
            srdObj[0].SetActive(true);
            requestTime = time;
            srdTime = time2;
        }
    }

    //항복 찬성
    public void Btn_srd_true()
    {
        if (mg_g.GetInst.p_ctr == null)
        {
            return;
        }

        srdObj[1].SetActive(false);
        srdObj[2].SetActive(false);
        srdLabel[0].gameObject.SetActive(true);
        // Hides both buttons so this client votes only once, and shows how many yes votes are
        // needed.
        srdLabel[0].text = Mathf.Ceil(mg_b.GetInst.d_float(aCount) * 2 / 3).ToString() + "명 이상 찬성시 항복합니다.";

        photonView.RPC("SendBtn", PhotonTargets.All, (int)mg_g.GetInst.p_ctr.team, true);
    }

    //항복 반대
    public void Btn_srd_false()
    {
        if (mg_g.GetInst.p_ctr == null)
        {
            return;
        }

        srdObj[1].SetActive(false);
        srdObj[2].SetActive(false);
        srdLabel[0].gameObject.SetActive(true);
        srdLabel[0].text = Mathf.Ceil(mg_b.GetInst.d_float(aCount) * 2 / 3).ToString() + "명 이상 찬성시 항복합니다.";

        photonView.RPC("SendBtn", PhotonTargets.All, (int)mg_g.GetInst.p_ctr.team, false);
    }

    [PunRPC]
    void SendBtn(int value, bool result)
    {
        if (mg_g.GetInst.p_ctr == null)
        {
            return;
        }

        if (value == (int)mg_g.GetInst.p_ctr.team)
        {
            if (result == true)
            {
                // Votes fill the slots in arrival order, not by player: yes is cyan and also
                // counted in srdTrueCount, no is red.
                srdSprite[mg_b.GetInst.d_int(srdCount)].alpha = 1f;
                srdSprite[mg_b.GetInst.d_int(srdCount)].color = new Color(0f, 0.8f, 1f);
                srdTrueCount = mg_b.GetInst.e(mg_b.GetInst.d_int(srdTrueCount) + 1);
            }
            else
            {
                srdSprite[mg_b.GetInst.d_int(srdCount)].alpha = 1f;
                srdSprite[mg_b.GetInst.d_int(srdCount)].color = Color.red;
            }

            srdCount = mg_b.GetInst.e(mg_b.GetInst.d_int(srdCount) + 1);

            // Once the whole team has voted, the deadline is cut to three seconds from now if more
            // time was left.
            if (mg_b.GetInst.d_int(srdCount) == mg_b.GetInst.d_int(aCount) && srdTime > PhotonNetwork.time + 3)
            {
                srdTime = PhotonNetwork.time + 3;
            }
        }
    }

    public void srdExcute()
    {
        if (mg_g.GetInst.p_ctr == null)
        {
            return;
        }

        // Broadcasts Sendsrd for every Nx object on the local team.
        for (int i = 0; i < mg_g.GetInst.pList.Count; i++)
        {
            if (mg_g.GetInst.pList[i] != null && mg_g.GetInst.pList[i].objectType == objectType.Nx &&( mg_g.GetInst.pList[i].team == mg_g.GetInst.p_ctr.team))
            {

                photonView.RPC("Sendsrd", PhotonTargets.All, mg_g.GetInst.pList[i].view.viewID);

                escMenu.GetInst.objClose();
            }
        }
    }

    [PunRPC]
    private void Sendsrd(int value)
    {
        // objClose runs before the null check, so the menu closes even without a local controller.
        escMenu.GetInst.objClose();

        if (mg_g.GetInst.p_ctr == null)
        {
            return;
        }

        StartCoroutine(srd_excute(value));
    }

    /// <summary>
    /// Announces an allied or enemy surrender depending on the target's team and waits three
    /// seconds. The master client then calls func_Hit on the target and broadcasts Sendsrd_ok.
    /// </summary>
    private IEnumerator srd_excute(int value)
    {
        p_ctr temp = mg_g.GetInst.searchTarget(value);

        if (temp.team == mg_g.GetInst.p_ctr.team)
        {
            mg_msg.GetInst.setMsg_0("아군이 항복하였습니다."); //항복 했습니다....
        }
        else
        {
            mg_msg.GetInst.setMsg_0("적군이 항복하였습니다."); //항복 했습니다....
        }

        yield return new WaitForSeconds(3);

        //여러번 실행 방지
        while (!srdsw)
        {
            // Several teammates' clients can each reach srdExcute, so Sendsrd may arrive more than
            // once. Setting srdsw first lets the body run at most once, and srdsw is only ever set
            // to true in this class.
            srdsw = true;

            if (PhotonNetwork.isMasterClient)
            {
                temp.p_sta.func_Hit(999999, mg_g.GetInst.p_ctr.view.viewID, 9999, reason_type.na, true, 1f);
                photonView.RPC("Sendsrd_ok", PhotonTargets.All);
            }
        }
    }
    [PunRPC]
    private void Sendsrd_ok()
    {
        srdsw = true;
    }
    private void OnPhotonPlayerDisconnected()
    {
    }
}

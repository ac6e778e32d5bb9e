/*
 * Scene-wide manager, reached through the static GetInst, that drives the lobby-to-match flow and
 * the local player's HUD. Awake registers the instance and shows the lobby GUI. Start fills the
 * object pools and launches two endless coroutines: viewtg refreshes the hgFunc label each second,
 * and collCheckFunc re-arms idle units on the master client. Champion picking (champPick,
 * readyBtn) feeds Photon RPCs. Sendstsw opens a countdown that Update's stCountFunc watches until
 * the master broadcasts sts, whose timestamp stTemp then anchors the clock, hgFunc and result
 * reporting. pList, piList and valueViewList are lookup tables that the helpers scan linearly.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using LitJson;

public class mg_g : Photon.MonoBehaviour
{
    public string country = string.Empty;

    public Transform[] champList; // 0 : 가렌, 1 : 워윅, 2 : 이블린, 3 : 애니, 4 : 레넥톤
    public UISprite[] clSprite;
    public p_ctr p_ctr;
    public GameObject piObj;

    // UI 템플릿 초기화
    public Transform[] UITemp;

    // 가비지 방지
    public List<p_ctr> pList = new List<p_ctr>();
    public List<p_ctr> playerList = new List<p_ctr>();
    public List<PI> piList = new List<PI>();

    public List<m_m> minionList0 = new List<m_m>();
    public List<m_r> minionList1 = new List<m_r>();

    public Camera[] cmrList;                    // 현재 카메라(0번은 메인캠, 1번은 미니맵캠)
    public valueView[] valueViewList;           // 출력되는 수치 위에 출력되는 텍스트 리스트
    public UILabel fpsLabel;
    public float fpsTimer;
    public bool stsw = false;
    public Transform[] mmp2;

    public Transform[] managerObject;

    public Transform[] bObjList;                // 0 : 캐릭터피커, 1 : 사운드매니저 2 : 스킬애니메이션모니터 3 : 몸체 이펙트/사운드 매니저
    public Transform[] bObjPosList;             // 0 : (1), 1 : (2)
    // 시간 필드
    public bool egsw = false;
    /// <summary>
    /// Photon network time at which the match started, set by sts or sts2; zero means not started,
    /// which cur_g and OnPhotonPlayerDisconnected test for.
    /// </summary>
    public double stTemp;
    /// <summary>
    /// Per-second rate that hgFunc multiplies by elapsed match seconds; Start passes it once
    /// through mg_b.GetInst.e, and hgFunc reads it back with d_float.
    /// </summary>
    public string sgValue = string.Empty;




    //--------------------------------------------------
    public Transform[] mmp0;
    public Transform[] mmp1;

    public UILabel[] stateViewLabel;    // 0 : 핑 1 : 프레임
    public UILabel rdLabel;

    public bool stTimersw;
    public UILabel stLabel;
    /// <summary>
    /// Photon network time at which the pre-match countdown ends; stCountFunc subtracts the current
    /// network time from it every frame while stTimersw is set.
    /// </summary>
    public double stTimer;

    /// <summary>
    /// Assigned in Awake, so other scripts can use it only after this object has awoken; if several
    /// mg_g objects awake, the last one is kept.
    /// </summary>
    public static mg_g GetInst = null;
    public void Awake()
    {
        GetInst = this;
        Application.targetFrameRate = 60;
        guiObj[0].SetActive(true);
        guiObj[1].SetActive(false);
    }

    public TweenAlpha TA_wait;
    public TweenAlpha TA_wait2;
    public GameObject[] waitObj;

    public UILabel[] tLabel_name;
    public UISprite[] tSprite_icon;
    public UISprite[] tSprite_border;
    public UISprite[] tSprite_type;
    public UILabel[] tLabel_type;
    public UISprite[] tSprite_me;
    public UISprite[] tSprite_spell_1;
    public UISprite[] tSprite_spell_2;

    public Transform[] createPosition;

    public GameObject mainObj;

    public AudioClip[] clipList;
    public float[] clipVolume;

    //------------------------------------------
    public UILabel[] staLabel;              // 0 : 현재 이동속도, 1 : 현재 공격속도, 2 : 현재 회복력, 3 : 현재 받는 데미지


    public UILabel[] lxLabel;

    public UILabel[] slLabel;
    public GameObject[] slObj;

    public GameObject[] spObj;

    public UILabel gLabel;
    public UILabel[] pvLabel;
    public UIProgressBar[] pBar;
    public UILabel[] pLabel;
    public UISprite[] pSprite;
    public UISprite[] pivSprite;
    public UILabel[] gsLabel;
    public double puTime;

    //--------------------------추가 컨텐츠-------------------------

    public UILabel gameTimeLabel;

    public TweenAlpha bushViewTA;
    public bool bushViewOn;

    public GameObject[] guiObj;                 // 0 : 로비ui 1 : 메인ui

    public GameObject[] rsObj;             // 0 : 블루진영 승, 1 : 레드진영 승

    //-------------------
    public string[] sInfoName;
    public string[] rTierName;
    public string[] rTypeName;


    /// <summary>
    /// Parallel arrays: in Start, pool i is filled with sObjCount[i] copies of sObjList[i], and
    /// hitEffectPlay and poolOff address the pools by the same index.
    /// </summary>
    public Pool[] sObjPool;
    public GameObject[] sObjList;
    public int[] sObjCount;

    //----------------------------------------
    public UILabel cdLabel;
    /// <summary>
    /// Seconds left on the countdown that Update shows in cdLabel; when it reaches zero while
    /// waitObj[1] is active, SendMain is sent to all clients.
    /// </summary>
    public float cdTimer;
    /// <summary>
    /// Name of the champion sprite last chosen in champPick; readyBtn checks it against taken picks
    /// and sends it. While it is empty, no ready RPC is sent.
    /// </summary>
    string scTemp = string.Empty;
    //------------------------------------------------------
    void Start()
    {
        Screen.sleepTimeout = SleepTimeout.NeverSleep;

        // sObjList and sObjCount must be at least as long as sObjPool.
        for(int i = 0; i < sObjPool.GetLength(0); i++)
        {
            sObjPool[i].poolTemp.Create(sObjList[i], sObjCount[i]);
        }

        TA_wait.gameObject.SetActive(true);
        initWait();
        sgValue = mg_b.GetInst.e(sgValue);

        StartCoroutine(viewtg());

        for (int i = 0; i < slObj.GetLength(0); i++)
        {
            slObj[i].SetActive(true);
        }
        for (int i = 0; i < sInfoName.GetLength(0); i++)
        {
            sInfoName[i] = mg_b.GetInst.e(sInfoName[i]);
        }

        // viewtg and collCheckFunc both run for the life of this object; collCheckFunc keeps
        // polling on every client but acts only on the master.
        StartCoroutine(collCheckFunc());
        Debug.Log(PhotonNetwork.BackgroundTimeout);
    }

    /// <summary>
    /// Resets the team pick panel: names are cleared, type labels get the default text and icons
    /// are hidden. Every champion sprite is shown grey at full alpha, which champPick treats as
    /// selectable. rdLabel alpha 0 keeps readyBtn inactive until a pick is made.
    /// </summary>
    void initWait()
    {
        for(int i = 0; i < tLabel_name.GetLength(0); i++)
        {
            tLabel_name[i].text = string.Empty;
        }
        for (int i = 0; i < tLabel_type.GetLength(0); i++)
        {
            tLabel_type[i].text = "상관 없음";
        }
        for (int i = 0; i < tSprite_icon.GetLength(0); i++)
        {
            tSprite_icon[i].spriteName = string.Empty;
            tSprite_icon[i].alpha = 0;
        }
        for (int i = 0; i < clSprite.GetLength(0); i++)
        {
            clSprite[i].alpha = 1;
            clSprite[i].color = Color.gray;
        }
        rdLabel.alpha = 0;
    }

    void Update()
    {
        stCountFunc();
        fpsTimer += Time.deltaTime;
        // Once per second, refreshes ping, frame rate and game clock. The frame rate comes from
        // the current frame's delta alone, not from an average over the second.
        if (fpsTimer > 1)
        {
            fpsTimer = 0;
            // Despite the name, this holds total elapsed seconds since stTemp; for example, 754 s
            // is shown as "12 : 34".
            int minute = Convert.ToInt32(PhotonNetwork.time - stTemp);
            stateViewLabel[0].text = PhotonNetwork.GetPing().ToString();
            stateViewLabel[1].text = (1/Time.deltaTime).ToString("#0");
            gameTimeLabel.text = (minute / 60).ToString("#00") + " : " + (minute % 60).ToString("#00");

        }

    if(cdTimer > 0)
        {
            cdTimer -= Time.deltaTime;
            cdLabel.text = cdTimer.ToString("#0");
            if(cdTimer <= 0)
            {
                cdTimer = 0;
                // SendMain goes out only while waitObj[1] is active; offWaitObj turns it off.
                if(waitObj[1].GetActive())
                mg_main.GetInst.photonView.RPC("SendMain", PhotonTargets.All);
            }
        }

    }
    /// <summary>
    /// PUN callback on entering a room: hides waitObj[0] and shows waitObj[1].
    /// </summary>
    public void OnJoinedRoom()
    {
        waitObj[0].SetActive(false);
        waitObj[1].SetActive(true);
        waitObj[2].SetActive(false);
    }

    /// <summary>
    /// Scans pList for the p_ctr whose PhotonView has the given viewID, skipping null entries; it
    /// returns null when none matches, and the last match wins if several do.
    /// </summary>
    public p_ctr searchTarget(int value)
    {
        p_ctr target = null;
        for (int i = 0; i < GetInst.pList.Count; i++)
        {
            if(GetInst.pList[i] != null)
            {
                if (GetInst.pList[i].view.viewID == value)
                {
                    target = GetInst.pList[i];
                }
            }
        }

        return target;
    }

    /// <summary>
    /// Reuses the first inactive valueView and tweens its text from value2 to 200 units above it.
    /// Nothing is shown if the point lies outside the main camera's viewport (bounds exclusive) or
    /// every slot is busy.
    /// </summary>
    public void createValueView(string value, Vector3 value2, Color colorTemp, int size)                  // 그 다음에 뿅! 하고 TP여기에 만드는거
    {
        Vector3 pos2 = GetInst.cmrList[0].WorldToViewportPoint(value2);

        if (pos2.x > 0 && pos2.x < 1 && pos2.y > 0 && pos2.y < 1)
        {
            bool sw2 = false;
            for (int i = 0; i < valueViewList.GetLength(0); i++)
            {
                if (!sw2 && !valueViewList[i].gameObject.GetActive())
                {
                    sw2 = true;
                    valueViewList[i].valueLabel.height = size;
                    valueViewList[i].valueLabel.color = colorTemp;
                    valueViewList[i].gameObject.SetActive(true);
                    valueViewList[i].transform.position = value2;
                    valueViewList[i].TP.from = value2;
                    valueViewList[i].TP.to = value2 + new Vector3(0, 200f, 0);
                    valueViewList[i].setValue(value);
                }
            }
        }
    }

    /// <summary>
    /// Hides the given object and also the countdown label.
    /// </summary>
    public void objectOff(GameObject obj)
    {
        obj.SetActive(false);
        stLabel.gameObject.SetActive(false);
    }


    /// <summary>
    /// After time seconds, resets the animator's state parameter to 0 only if it still equals
    /// state, so a state set in the meantime is kept.
    /// </summary>
    public IEnumerator animReset(p_ctr value, int state, float time)
    {
        yield return new WaitForSeconds(time);
        if (value.anim.GetInteger("state") == state) value.anim.SetInteger("state", 0);
    }

    /// <summary>
    /// Returns the PI whose view is locally owned, or null; if several are, the last one wins.
    /// </summary>
    public PI searchPI()
    {
        PI p_Pi = null;
        for (int i = 0; i < piList.Count; i++)
        {
            if (piList[i] != null)
            {
                if (piList[i].view.isMine)
                {
                    p_Pi = piList[i];
                }
            }
        }
        return p_Pi;
    }

    /// <summary>
    /// Called every frame from Update. With one second or less left, the countdown stops: the
    /// master broadcasts sts with its own current time, which becomes stTemp on every client, and
    /// each client shows the start text and calls setPi and srdReset. Otherwise the remaining time
    /// is shown rounded, so 5.4 shows as 5.
    /// </summary>
    void stCountFunc()
    {
        if (stTimersw)
        {
            double stReamin = stTimer - PhotonNetwork.time;
            if (stReamin <= 1)
            {
                stTimersw = false;

                if (PhotonNetwork.isMasterClient)
                {
                    photonView.RPC("sts", PhotonTargets.All, PhotonNetwork.time);
                }
                stLabel.text = "전투 시작";

                mg_pi.GetInst.setPi();
                mg_srd.GetInst.srdReset();
            }
            else
            {
                stLabel.text = stReamin.ToString("#0");
            }
        }
    }

    /// <summary>
    /// Sends the ready RPC only after a pick (rdLabel alpha 1), when the local PI has a team and is
    /// not ready yet, and when the picked sprite is not dimmed in clSprite; a dimmed sprite is
    /// reported as chosen by another player.
    /// </summary>
    public void readyBtn()
    {
        if (rdLabel.alpha < 1f)
        {
            return;
        }
        PI p_pi = searchPI();
        if (p_pi.team == teamType.None) return;

        if (p_pi.readysw) return;

        bool sw2 = false;
        for (int i = 0; i < GetInst.clSprite.GetLength(0); i++)
        {

            if (GetInst.clSprite[i].name.Equals(scTemp))
            {
                if (GetInst.clSprite[i].alpha != 1)
                {
                    sw2 = true;
                }
            }
        }

        if (sw2)
        {
            mg_msg.GetInst.setMsg_0("이미 다른 플레이어가 선택한 챔피언 입니다.");
            return;
        }

        int value3 = 0;         // 0 기본테두리, 1 보석테두리, 2 황금테두리

        // Takes the last skin index whose sprite is fully opaque; the loop bound comes from
        // borderList, so skinList must be at least that long.
        for (int i = 0; i < mg_pick.GetInst.borderList.GetLength(0); i++)
        {
            if (mg_pick.GetInst.skinList[i].alpha == 1)
            {
                value3 = i;
            }
        }
        if (scTemp.Length > 0)
        {
            p_pi.photonView.RPC("Sendready", PhotonTargets.All, true, mg_b.GetInst.e(scTemp), value3);
        }
    }

    /// <summary>
    /// After time seconds, returns obj to pool index, skipping objects that are already inactive.
    /// </summary>
    public System.Collections.IEnumerator poolOff(GameObject obj, float time, int index)
    {
        yield return new WaitForSeconds(time);
        if (obj.gameObject.GetActive())
        {
            sObjPool[index].poolTemp.RemoveItem(obj);
        }
    }


    //--------------------------------------------------
    [PunRPC]
    void Sendstsw(double time)
    {
        // Pre-match countdown RPC: enables the cameras, shows the wait panels, stores the end time
        // for stCountFunc and plays clip 176. Only the master client then calls createChamp, once
        // for each non-null PI.
        for(int i = 0; i < cmr_ctr.GetInst.cmrObj.GetLength(0); i++)
        {
            cmr_ctr.GetInst.cmrObj[i].enabled = true;
        }

        stsw = true;
        waitObj[0].SetActive(false);
        waitObj[1].SetActive(true);
        waitObj[2].SetActive(true);

        stTimer = time;
        stTimersw = true;
        cmr_ctr.GetInst.audioTemp.clip = GetInst.clipList[176];
        cmr_ctr.GetInst.audioTemp.volume = 0.3f;
        cmr_ctr.GetInst.audioTemp.loop = false;
        cmr_ctr.GetInst.audioTemp.Play();



        if (PhotonNetwork.isMasterClient)
        {
            for (int i = 0; i < piList.Count; i++)
            {
                if(piList[i] != null)
                piList[i].createChamp();
            }
        }
    }

    /// <summary>
    /// Match-start RPC sent from stCountFunc on the master client. t becomes stTemp on every
    /// client; the wait tweens, clip 177 and the welcome message start, barFunc runs for each Tw
    /// and Nx unit, and gsCheck is scheduled.
    /// </summary>
    [PunRPC]
    void sts(double t)
    {
        stTemp = t;
        TA_wait.enabled = true;
        TA_wait2.enabled = true;
        cmr_ctr.GetInst.audioTemp.clip = GetInst.clipList[177];
        cmr_ctr.GetInst.audioTemp.volume = 0.3f;
        cmr_ctr.GetInst.audioTemp.loop = false;
        cmr_ctr.GetInst.audioTemp.Play();

        mg_msg.GetInst.setMsg_0("소환사의 협곡에 오신것을 환영합니다.");

        for(int i =0; i < pList.Count; i++)
        {
            if(pList[i].objectType == objectType.Tw || pList[i].objectType == objectType.Nx)
            {
                StartCoroutine(pList[i].barFunc());
            }
        }
        StartCoroutine(gsCheck());
    }

    /// <summary>
    /// Five seconds after the start, posts i1–i3 to URL entry 25 once. csw[25] marks it as sent so
    /// later sts calls do not repeat it, and nothing is sent outside a room.
    /// </summary>
    IEnumerator gsCheck()
    {
        yield return new WaitForSeconds(5f);
        int i = 25;         // 게임서버 번호 : 25
        if (mg_url.GetInst.csw[i] != true)
        {
            if (PhotonNetwork.room != null)
            {
                Dictionary<string, string> dic = new Dictionary<string, string>();
                dic.Add("i1", ui.GetInst.info[0]);
                dic.Add("i2", ui.GetInst.info[1]);
                dic.Add("i3", mg_b.GetInst.en[0]);

                mg_url.GetInst.helper.send(i, mg_url.GetInst.baseURL + mg_url.GetInst.urlList[i], dic);
                mg_url.GetInst.csw[i] = true;
            }
        }
    }

    /// <summary>
    /// Sets the start time and starts the wait tweens, without the sound, message, barFunc or
    /// gsCheck that sts adds.
    /// </summary>
    [PunRPC]
    void sts2(double t)
    {
        stTemp = t;
        TA_wait.enabled = true;
        TA_wait2.enabled = true;
    }

    public void offWaitObj()
    {
        waitObj[1].SetActive(false);
        waitObj[2].SetActive(false);
    }

    /// <summary>
    /// With int bounds, Random.Range excludes the maximum, so results lie in 1..99999.
    /// </summary>
    public int randFunc()
    {                                      // 랜덤 함수
        return UnityEngine.Random.Range(1, 100000);
    }
    /// <summary>
    /// Handles a click on a champion sprite. Clicks are ignored while rdLabel alpha is exactly
    /// 0.35, when the local PI has posIndex 999, or when the sprite already shows in its team slot;
    /// sprites below full alpha are refused with a message. Otherwise the chosen sprite turns green
    /// and the other selectable ones grey, its name goes to scTemp, its skins are loaded, and
    /// readyBtn is enabled.
    /// </summary>
    public void champPick(UISprite sprite)
    {
        if (rdLabel.alpha == 0.35f)
        {
            return;
        }

        if (sprite.alpha != 1)
        {
            mg_msg.GetInst.setMsg_0("해당 챔피언은 선택하실 수 없습니다.");
            return;
        }

        PI p_Pi = searchPI();
        if(p_Pi.posIndex == 999)
        {
            return;
        }
        if(sprite.spriteName.Equals(tSprite_icon[p_Pi.teamPosIndex].spriteName))
        {
            return;
        }
        for (int i = 0; i < clSprite.GetLength(0); i++)
        {
            if (clSprite[i].alpha == 1)
            {
                if (clSprite[i] == sprite)
                {
                    clSprite[i].color = Color.green;
                    scTemp = clSprite[i].name;
                    mg_pick.GetInst.setSkin(clSprite[i].name);
                }
                else
                {
                    clSprite[i].color = Color.gray;
                }
            }
        }
        rdLabel.alpha = 1;
    }

    // 스테이터스에 관한 함수
    public void cur_x(int value)
    {
        // Refreshes the level labels by comparing the xStore amount with the lList thresholds. It
        // sends Sendlu, shows level-up text and plays clip 63 when value is below the level it
        // computes.
        if (GetInst.p_ctr == null) return;
        float f0 = mg_b.GetInst.d_float(GetInst.p_ctr.p_sta.xStore);
        float f1 = 0;

        int length = GetInst.p_ctr.p_sta.lList.GetLength(0);
        int length2 = length;

        // Finds the band lList[i] <= f0 < lList[i+1], giving level i+1 with f1 as the next
        // threshold. E.g. thresholds 0, 100, 250 and f0 = 120 give level 2 and f1 = 250; f0 >= 250
        // matches no band, so length2 stays 3 and the MAX branch runs.
        for (int i = 0; i < GetInst.p_ctr.p_sta.lList.GetLength(0) - 1; i++)
        {
            if (f0 >= mg_b.GetInst.d_float(GetInst.p_ctr.p_sta.lList[i]) && f0 < mg_b.GetInst.d_float(GetInst.p_ctr.p_sta.lList[i + 1]))
            {
                f1 = mg_b.GetInst.d_float(GetInst.p_ctr.p_sta.lList[i + 1]);
                length2 = i + 1;
            }
        }
        if (length2 < length)
        {
            GetInst.lxLabel[0].text = length2.ToString();
            GetInst.lxLabel[1].text = Mathf.Round(f0).ToString();
            GetInst.lxLabel[2].text = Mathf.Round(f1).ToString();
        }
        else
        {
            GetInst.lxLabel[0].text = GetInst.p_ctr.p_sta.lList.GetLength(0).ToString();
            GetInst.lxLabel[1].text = Mathf.Round(f0).ToString();
            GetInst.lxLabel[2].text = "MAX";
        }

        if (value < length2)
        {
            GetInst.p_ctr.p_sta.photonView.RPC("Sendlu", PhotonTargets.All);
            GetInst.createValueView("레벨 업!", p_ctr.p_sta.setValuePosition(), Color.cyan, 30);
            cpAudioPlay(p_ctr, 63);
        }

        // Progress inside the current band; in the example above, (120 - 100) / (250 - 100) ≈
        // 0.13. At max level the bar is full.
        pBar[3].value = length2 < length ? (f0 - mg_b.GetInst.d_float(GetInst.p_ctr.p_sta.lList[length2 - 1])) / (f1 - mg_b.GetInst.d_float(GetInst.p_ctr.p_sta.lList[length2 - 1])) : 1f;

        spEnable();
    }

    /// <summary>
    /// Calls cur_g once a second for the life of this object.
    /// </summary>
    IEnumerator viewtg()
    {
        while (true)
        {
            yield return new WaitForSeconds(1f);
            cur_g();
        }
    }

    /// <summary>
    /// Shows 0 until there is a room, a local p_ctr and a start time. After that, it writes
    /// hgFunc's value, rounded, to three labels and, while the main GUI is up, lets mg_st recheck
    /// prices against it.
    /// </summary>
    public void cur_g()
    {
        if (PhotonNetwork.room == null)
        {
            gLabel.text = "0";
            return;
        }

        if (GetInst.p_ctr == null)
        {
            gLabel.text = "0";
            return;
        }

        if (stTemp == 0)
        {
            gLabel.text = "0";
            return;
        }
        float p = hgFunc();
        string op = p.ToString("#0");
        gLabel.text = op;
        pLabel[2].text = op;
        mg_st.GetInst.gLabel.text = op;
        if (guiObj[1].GetActive())
        {
            mg_st.GetInst.priceViewCheck(op);
        }
    }
    /// <summary>
    /// ogStore minus ugStore plus elapsed match seconds times the sgValue rate; e.g. 500 - 200 + 60
    /// s × 2 = 420.
    /// </summary>
    public float hgFunc()
    {
        float f0 = mg_b.GetInst.d_float(GetInst.p_ctr.p_sta.ogStore);
        float f1 = mg_b.GetInst.d_float(GetInst.p_ctr.p_sta.ugStore);
        float f2 = Convert.ToSingle(PhotonNetwork.time - stTemp) * mg_b.GetInst.d_float(sgValue);
        return f0 - f1 + f2;
    }

    //--------------------스킬포인트 획득시 스킬창 버튼 활성화 비활성화 분기 함수

    public void spEnable()
    {
        // f0 is the current level and m the total of points already put into spValue. Buttons
        // appear only while the level exceeds m. Slot i then shows if it is below its maximum
        // mspValue[i] and the level needed for its next rank, lspValue{i}[u[i]], is reached. E.g.
        // level 3, 2 points spent and slot 0 at rank 1 with lspValue0[1] = 3: slot 0 shows.
        int f0 = p_ctr.p_sta.cLvFunc();
        // Sized for four slots, so spValue must hold at most four entries.
        int[] u = new int[4];
        int m = 0;
        for (int i = 0; i < p_ctr.p_sta.spValue.GetLength(0); i++)
        {
            u[i] = mg_b.GetInst.d_int(p_ctr.p_sta.spValue[i]);
            m += u[i];
        }

        if (f0 > m)
        {
            for (int i = 0; i < spObj.GetLength(0); i++)
            {
                int sm = mg_b.GetInst.d_int(p_ctr.p_sta.mspValue[i]);
                if (u[i] < sm)
                {
                    // 99 is the fallback requirement for slots past index 3, which keeps them
                    // hidden below level 99.
                    int bLv = 99;
                    if (i == 0)
                    {
                        bLv = mg_b.GetInst.d_int(p_ctr.p_sta.lspValue0[u[i]]);
                    }
                    else if (i == 1)
                    {
                        bLv = mg_b.GetInst.d_int(p_ctr.p_sta.lspValue1[u[i]]);
                    }
                    else if (i == 2)
                    {
                        bLv = mg_b.GetInst.d_int(p_ctr.p_sta.lspValue2[u[i]]);
                    }
                    else if (i == 3)
                    {
                        bLv = mg_b.GetInst.d_int(p_ctr.p_sta.lspValue3[u[i]]);
                    }
                    if (f0 >= bLv)
                    {
                        spObj[i].SetActive(true);
                    }
                    else
                    {
                        spObj[i].SetActive(false);
                    }
                }
                else spObj[i].SetActive(false);
            }
        }
        else
            for (int i = 0; i < spObj.GetLength(0); i++)
            {
                spObj[i].SetActive(false);
            }
    }

    /// <summary>
    /// Raises one skill slot by a rank; value is the 1-based slot number as text, so "2" raises
    /// spValue[1]. The rank is read with d_int and stored back through mg_b.GetInst.e, after which
    /// the hints, buttons, text and clip 10 follow.
    /// </summary>
    public void btnSp(string value)
    {

        if (GetInst.p_ctr == null) return;
        int value2 = Convert.ToInt32(value) - 1;
        int value3 = mg_b.GetInst.d_int(p_ctr.p_sta.spValue[value2]) + 1;
        p_ctr.p_sta.spValue[value2] = mg_b.GetInst.e(value3);
        slLabel[value2].text = value3.ToString();
        // slObj[i] stays visible only while slot i is still at rank 0.
        for (int i = 0; i < slObj.GetLength(0); i++)
        {
            if (mg_b.GetInst.d_int(p_ctr.p_sta.spValue[i]) > 0)
            {
                slObj[i].SetActive(false);
            }
            else
            {
                slObj[i].SetActive(true);
            }
        }

        spEnable();
        GetInst.createValueView("스킬 업!", p_ctr.p_sta.setValuePosition(), Color.yellow, 18);
        cpAudioPlay(p_ctr, 10);
    }

    /// <summary>
    /// Every second on the master client, looks at each active unit that is not Cp or Mob, has
    /// uObjsw set and has no target. For each one it re-enables the collObj collider and starts
    /// tFunc2 for Tw and Nx or tFunc otherwise. Other clients keep looping, so a client that
    /// becomes master starts acting.
    /// </summary>
    public IEnumerator collCheckFunc()
    {
        while (true)
        {
            if (PhotonNetwork.isMasterClient)
            {
                for (int i = 0; i < GetInst.pList.Count; i++)
                {
                    if (GetInst.pList[i] != null)
                    {
                        if (GetInst.pList[i].gameObject.GetActive())
                        {
                            if (GetInst.pList[i].objectType != objectType.Cp)
                            {
                                if (GetInst.pList[i].team != teamType.Mob)
                                {
                                    if (GetInst.pList[i].uObjsw)
                                    {
                                        if (GetInst.pList[i].target == null)
                                        {
                                            if (GetInst.pList[i].collObj != null)
                                            {
                                                GetInst.pList[i].collObj.collTemp.enabled = true;
                                                if (GetInst.pList[i].objectType == objectType.Tw || GetInst.pList[i].objectType == objectType.Nx)
                                                {
                                                    StartCoroutine(GetInst.pList[i].collObj.tFunc2());
                                                }
                                                else
                                                {
                                                    StartCoroutine(GetInst.pList[i].collObj.tFunc());
                                                }
                                            }
                                        }

                                    }
                                }
                            }

                        }
                    }
                }
            }
            yield return new WaitForSeconds(1f);
        }
    }


    //---------------------------특이한 점 : 포탈이나 귀환의 경우 마우스 클릭한 위치는 건드리지 않는다

    public void puFunc()
    {
        // Uses button slot 5 when btnEnableCheck does not block it: sets the slot's ready time to
        // now plus gapList[1] seconds, runs coolView, and sends Sendpu with gapList[2] to all
        // clients.
        if (p_ctr == null) return;
        if (p_ctr.btnEnableCheck(5, p_ctr.Navi.enabled)) return;

        float f1 = mg_b.GetInst.d_float(p_ctr.p_sta.gapList[1]);
        p_ctr.p_sta.btnTime[5] = PhotonNetwork.time + f1;
        StartCoroutine(p_ctr.p_sta.coolView(5, f1));
        p_ctr.p_sta.photonView.RPC("Sendpu", PhotonTargets.All, mg_b.GetInst.d_float(p_ctr.p_sta.gapList[2]));
    }
    public void spellFunc0()
    {
    }

    public void spellFunc1()
    {
    }
    /// <summary>
    /// Fades the bush overlay in to alpha 0.2745 or out to 0, only when the state changes, so
    /// repeated calls with the same value leave the tween alone.
    /// </summary>
    public void bushState(bool value)
    {
        if(bushViewOn != value)
        {
            bushViewOn = value;
            bushViewTA.ResetToBeginning();
            if (bushViewOn) { bushViewTA.from = 0; bushViewTA.to = 0.2745f; }
            else { bushViewTA.from = 0.2745f; bushViewTA.to = 0; }
            bushViewTA.Play(true);
        }
    }

    /// <summary>
    /// Plays clipList[value2] at clipVolume[value2] on the unit's first idle AudioSource; nothing
    /// plays if the unit is inactive or every source is busy.
    /// </summary>
    public void cpAudioPlay(p_ctr value, int value2) {

        bool check = false;
        for(int i = 0; i < value.cpAudio.audioList.GetLength(0); i++)
        {
            if(!check && value.gameObject.GetActive() && !value.cpAudio.audioList[i].isPlaying)
            {
                check = true;
                value.cpAudio.audioList[i].volume = clipVolume[value2];
                value.cpAudio.audioList[i].clip = clipList[value2];
                value.cpAudio.audioList[i].Play();
            }
        }
    }

    /// <summary>
    /// Maps the unit type to a pool index (Cp 6, Mo 7, Tw 8, Nx 9), attaches a pooled effect at
    /// hitPosition[0] and returns it after 0.3 s; other types get no effect because index stays 0.
    /// </summary>
    public void hitEffectPlay(p_ctr value)
    {
        GameObject obj = null;
        int index = 0;
        if (value.objectType == objectType.Cp)
        {
            index = 6;
        }
        else if(value.objectType == objectType.Mo)
        {
            index = 7;
        }
        else if(value.objectType == objectType.Tw)
        {
            index = 8;
        }
        else if(value.objectType == objectType.Nx)
        {
            index = 9;
        }

        if(index > 0)
        {
            obj = sObjPool[index].poolTemp.NewItem(sObjList[index]);
            obj.transform.parent = value.hitPosition[0];
            obj.transform.localPosition = Vector3.zero;
            StartCoroutine(poolOff(obj, 0.3f, index));
        }

    }

    /// <summary>
    /// Starts the return only from the base layer's idle state and when slot 8 is not blocked; slot
    /// 8 then gets a fixed 7 s cooldown.
    /// </summary>
    public void returnBtn()
    {
        if (p_ctr == null) return;
        if (p_ctr.btnEnableCheck(8, p_ctr.Navi.enabled)) return;
        if (p_ctr.anim.GetCurrentAnimatorStateInfo(0).fullPathHash != Animator.StringToHash("Base Layer.idle")) return;

        p_ctr.p_sta.btnTime[8] = PhotonNetwork.time + 7;
        StartCoroutine(p_ctr.p_sta.coolView(8, 7f));
        p_ctr.returnFunc();
    }

    /// <summary>
    /// index is a team value compared with the local team cast to int; it is matched to a win or a
    /// loss in rsFunc.
    /// </summary>
    public void rsExcute(int index)
    {
        StartCoroutine(rsFunc(index));
    }

    /// <summary>
    /// Sets mg_main.rsState before disconnecting from Photon.
    /// </summary>
    public void btn_rs_ok()
    {
        mg_main.GetInst.rsState = true;
        PhotonNetwork.Disconnect();
    }

    /// <summary>
    /// Reports result 1 when the local team equals index and 2 otherwise, together with the room's
    /// maxPlayers and the match length. It then hides the main GUI, waits 4 s, and shows rsObj[0]
    /// with clip 13 or rsObj[1] with clip 14. Without a local p_ctr, nothing is reported and no
    /// clip plays.
    /// </summary>
    public IEnumerator rsFunc(int index)
    {
        if (GetInst.p_ctr != null)
        {
            if((int)p_ctr.team == index)
            {
                mg_rs.GetInst.Sendrs(1, PhotonNetwork.room.maxPlayers, PhotonNetwork.time - stTemp);
            }
            else if((int)p_ctr.team != index)
            {
                mg_rs.GetInst.Sendrs(2, PhotonNetwork.room.maxPlayers, PhotonNetwork.time - stTemp);
            }
        }
        
        GetInst.guiObj[1].SetActive(false);
        yield return new WaitForSeconds(4f);
        if (GetInst.p_ctr == null)
        {
            cmr_ctr.GetInst.audioTemp.clip = null;
        }
        else if((int)p_ctr.team == index)
        {
            GetInst.rsObj[0].SetActive(true);
            cmr_ctr.GetInst.audioTemp.clip = GetInst.clipList[13];
        }
        else if((int)p_ctr.team != index)
        {
            GetInst.rsObj[1].SetActive(true);
            cmr_ctr.GetInst.audioTemp.clip = GetInst.clipList[14];
        }
        if(cmr_ctr.GetInst.audioTemp.clip != null)
        {
            cmr_ctr.GetInst.audioTemp.volume = 0.5f;
            cmr_ctr.GetInst.audioTemp.loop = false;
            cmr_ctr.GetInst.audioTemp.Play();
        }
        
    }

    /// <summary>
    /// Once the match has started (stTemp &gt; 0), sends SendoutPlayer for each Cp unit whose
    /// objectName equals the leaving player's name; earlier departures are ignored here.
    /// </summary>
    void OnPhotonPlayerDisconnected(PhotonPlayer value)
    {
        if (GetInst.stTemp > 0)
        {
            for (int i = 0; i < pList.Count; i++)
            {
                if (pList[i] != null && pList[i].objectType == objectType.Cp && pList[i].objectName.Equals(value.name))
                {
                    pList[i].photonView.RPC("SendoutPlayer", PhotonTargets.All);
                }
            }
        }
    }

    /// <summary>
    /// Serializable wrapper, so each MemoryPool can be listed in sObjPool in the inspector.
    /// </summary>
    [System.Serializable]
    public class Pool
    {
        public MemoryPool poolTemp = new MemoryPool();
    }
    /// <summary>
    /// Shows barList[index]'s sub-skill sprite for time seconds; with overlapping calls, the first
    /// timer to end hides it.
    /// </summary>
    public void subSkillOn(int index, float time)
    {
        mg_key.GetInst.barList[index].subSkillSprite.enabled = true;
        StartCoroutine(subSkillFunc(index, time));
    }
    IEnumerator subSkillFunc(int index, float time)
    {
        yield return new WaitForSeconds(time);
        mg_key.GetInst.barList[index].subSkillSprite.enabled = false;
    }

    /// <summary>
    /// Reactivates every non-null Tw and Nx unit in pList.
    /// </summary>
    public void sett()
    {
        for (int i = 0; i < pList.Count; i++)
        {
            if(pList[i] != null)
            {
                if(pList[i].objectType == objectType.Tw || pList[i].objectType == objectType.Nx)
                {
                    pList[i].gameObject.SetActive(true);
                }
            }
        }
    }

    /// <summary>
    /// Writes the type icon and text into pick slot index only on clients whose local PI is on
    /// team; other clients ignore it.
    /// </summary>
    [PunRPC]
    void SendteamType(int type, int team, int index)
    {
        PI p_Pi = searchPI();
        if(p_Pi != null)
        {
            if((int)p_Pi.team == team)
            {
                tSprite_type[index].spriteName = "type_" + type;
                tLabel_type[index].text = mg_pick.GetInst.typeString[type];
            }
            
        }
    }
    /// <summary>
    /// Sets the first (spellIndex 0) or second (1) spell icon of teamPos for clients on team; any
    /// other spellIndex changes nothing.
    /// </summary>
    [PunRPC]
    void SendteamSpell(string spell, int team, int teamPos, int spellIndex)
    {
        PI p_Pi = searchPI();
        if (p_Pi != null)
        {
            if ((int)p_Pi.team == team)
            {
                if(spellIndex == 0)
                {
                    tSprite_spell_1[teamPos].spriteName = spell;
                }
                else if(spellIndex == 1)
                {
                    tSprite_spell_2[teamPos].spriteName = spell;
                }
                
            }

        }
    }

    public string[] enCp;

    public GameObject sceneLoadingObj;
}

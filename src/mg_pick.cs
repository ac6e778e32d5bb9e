/*
 * Runs the pick screen: skin choice, the two spell slots and the room type buttons. Spell choices
 * are saved in PlayerPrefs under a key built from ui.GetInst.info[0], mirrored into mg_key bars 6
 * and 7, and broadcast with SendInfo. change_spell must set spIndex before select_spell commits
 * through btn_sp_ok.
 */
using UnityEngine;
using System;

public class mg_pick : MonoBehaviour {
    public static mg_pick GetInst = null;							//등록

    public UISprite[] skinList;										//스킨 선택창 스킨 Sprite
    public UISprite[] borderList;									//스킨 테두리
    public GameObject[] spObj;                                      //주문변경 창 오브젝트
    public UILabel[] spLabel;                                       //주문변경 창 Label
    public UISprite[] spSprite;                                     //주문슬롯1,2 Sprite
    public UISprite[] spListSprite;							        //모든 주문리스트 Sprite
    public string[] typeString;                                     //0:공격형 전투();1:자유전투();2:연습모드();3:AI대전();4:AI연습();
    public UISprite[] typeSprite;                                   //방 만들기 종류별 테두리 Sprite

    /// <summary>
    /// The value 999 stays until change_spell and select_spell set real indices, and btn_sp_ok
    /// reads both.
    /// </summary>
    private int spIndex = 999,  spListIndex = 999;                  //주문변경 인덱스

    void Awake() { GetInst = this; }
    void Start() {
        //스킨 테두리 투명
        for (int i = 0; i < borderList.GetLength(0); i++) {
            borderList[i].alpha = 0;
        }
        //주문변경창 끄기
        spObj[0].SetActive(false);
        //주문슬롯 받아오기
        spSprite[0].spriteName = mg_b.GetInst.d_str(PlayerPrefs.GetString(ui.GetInst.info[0]+"_spell_"+"0",mg_b.GetInst.e("spell_3")));
        spSprite[1].spriteName = mg_b.GetInst.d_str(PlayerPrefs.GetString(ui.GetInst.info[0]+"_spell_"+"1",mg_b.GetInst.e("spell_1")));
        //인게임 바 슬롯 반영
        for (int i = 0; i < spSprite.GetLength(0); i++) { 
            // A slot's sprite is looked up in spListSprite to find the index of its name in
            // spnTemp. If there is no match, that bar keeps its previous values.
            for (int j = 0; j < spListSprite.GetLength(0); j++) {
                if (spListSprite[j].spriteName.Equals(spSprite[i].spriteName)) {
                    mg_key.GetInst.barList[6 + i].skillSprite.spriteName = spSprite[i].spriteName;
                    mg_key.GetInst.barList[6 + i].barName.text = mg_ps.GetInst.spnTemp[j];
                }
            }
        }	
    }
    public void btn_type(string value) {
        PI tempPi = mg_g.GetInst.searchPI();
        if (tempPi == null) { return; }
        // Convert.ToInt32 throws on non-numeric text. An index outside typeSprite dims every
        // button and sends no RPC.
        int a = Convert.ToInt32(value);
        for (int i = 0; i < typeSprite.GetLength(0); i++) {
            if (i == a) {
                //GameObject방의 타입 변경
                typeSprite[i].alpha = 1f;
                // The RPC carries the chosen type together with the local PI's team and
                // teamPosIndex.
                mg_g.GetInst.photonView.RPC("SendteamType",PhotonTargets.All,i,(int)tempPi.team,tempPi.teamPosIndex);
            } else {
                typeSprite[i].alpha = 0.3f;
            }
        }
    }
    public void change_spell(string value) {
        spIndex = Convert.ToInt32(value);
        // Only slots 0 and 1 exist.
        if (spIndex != 0 && spIndex != 1) { mg_msg.GetInst.setMsg_0("spell Error.");return; }
        // Clicking the slot that is already highlighted while the panel is open closes the panel.
        if (spObj[0].GetActive() == true && spSprite[spIndex].alpha == 1) { spObj[0].SetActive(false);return; }
        for (int i = 0; i < spSprite.GetLength(0); i++) {
            if (i == spIndex) { spSprite[i].alpha = 1f; } else { spSprite[i].alpha = 0.4f; }
        }
        for (int i = 0; i < spListSprite.GetLength(0); i++) {
            // The list entry matching the slot's current spell is highlighted, and its spnTemp
            // name and spiTemp text are shown.
            if (spListSprite[i].spriteName.Equals(spSprite[spIndex].spriteName)) {
                spLabel[1].text = mg_ps.GetInst.spnTemp[i]; spLabel[2].text = mg_ps.GetInst.spiTemp[i];
                spListSprite[i].alpha = 1f;
            } else {
                spListSprite[i].alpha = 0.3f;
            }
        }
        spObj[0].SetActive(true);
    }
    public void select_spell(string value) {
        // value is used both as an index into spListSprite and as the name compared with each list
        // entry, so entry names must be their index strings. A spell held in either slot is
        // refused, including the current slot's own spell.
        if (spSprite[0].spriteName.Equals(spListSprite[Convert.ToInt32(value)].spriteName) || spSprite[1].spriteName.Equals(spListSprite[Convert.ToInt32(value)].spriteName)) {
            mg_msg.GetInst.setMsg_0("이미 사용중인 주문 입니다."); return;
        }
        for (int i = 0; i < spListSprite.GetLength(0); i++) {
            if (spListSprite[i].name.Equals(value)) {
                spLabel[1].text = mg_ps.GetInst.spnTemp[i]; spLabel[2].text = mg_ps.GetInst.spiTemp[i];
                spListIndex = i;
                spListSprite[i].alpha = 1f;
            } else {
                spListSprite[i].alpha = 0.3f;
            }	
        }
        // A pick is committed right away, without a separate confirm click.
        btn_sp_ok();
    }
    public void btn_sp_ok() {
        spSprite[spIndex].spriteName = spListSprite[spListIndex].spriteName;
        mg_key.GetInst.barList[6 + spIndex].skillSprite.spriteName = spSprite[spIndex].spriteName;
        mg_key.GetInst.barList[6 + spIndex].barName.text = mg_ps.GetInst.spnTemp[spListIndex];
        // The choice is saved and mirrored to the bar even when no PI is found. The broadcast
        // below is skipped in that case.
        PlayerPrefs.SetString(ui.GetInst.info[0] + "_spell_" + spIndex, mg_b.GetInst.e(spSprite[spIndex].spriteName));
        PI tempPi = mg_g.GetInst.searchPI();
        if (tempPi == null) { return; }
        tempPi.photonView.RPC("SendInfo", PhotonTargets.All, mg_g.GetInst.country, GetInst.spSprite[0].spriteName, GetInst.spSprite[1].spriteName);
    }
    public void btn_sp_close() {
        for (int i = 0; i < spSprite.GetLength(0); i++) {
            spSprite[i].alpha = 1f;
        }
        spObj[0].SetActive(false);
    }
    /// <summary>
    /// Highlighting matches by sprite name, so every slot with the same name is lit together.
    /// </summary>
    public void skin_equip(UISprite sprite) {//스킨 돌려입기
        for (int i = 0; i < skinList.GetLength(0); i++) {
            if (skinList[i].spriteName.Equals(sprite.spriteName)) {
                skinList[i].alpha = 1;
            } else {
                skinList[i].alpha = 0.3f;
            }
        }
    }
    public void setSkin(string champ) {
        for (int i = 0; i < borderList.GetLength(0); i++) {
            borderList[i].alpha = 0;
        }
        // Slot 0 always holds the default skin champ + "_0", and the other slots are cleared
        // before they are refilled.
        for (int i = 1; i < skinList.GetLength(0); i++) {
            skinList[i].spriteName = "";
        }
        skinList[0].spriteName = champ + "_0";
        borderList[0].alpha = 1;
        setSkinState(0);
        // i only advances on a match. For example, with champ "A" and owned codes decoding to
        // "A_2", "B_1" and "A_5", slots 1 and 2 get "A_2" and "A_5". Filling stops when the slots
        // run out.
        for (int i = 1,j = 0; j < ui.GetInst.skinList.Count && i<skinList.GetLength(0); j++) {
            if (ui.GetInst.skinList[j].code.Length > 0) {
                string stemp = mg_b.GetInst.d_str(ui.GetInst.skinList[j].code);
                // Only the part before the first underscore is compared with champ.
                string[] d = System.Text.RegularExpressions.Regex.Split(stemp, "_");
                if (champ.Equals(d[0])) {
                    skinList[i].spriteName = stemp;
                    borderList[i].alpha = 1;
                    i++;
                }
            }
        }
    }
    public void setSkinState(int index) {
        for (int i = 0; i < skinList.GetLength(0); i++) {
            if (index == i) {
                skinList[i].alpha = 1;
            } else {
                skinList[i].alpha = 0.3f;
            }
        }
    }
}

/*
 * Holds the skill bar UI and starts cooldowns. Each skillBar pairs a progress bar with its sprites
 * and labels, and setCool records when a bar's cooldown ends.
 */
using UnityEngine;

public class mg_key : MonoBehaviour {
    public static mg_key GetInst = null;
    public skillBar[] barList; public bool[] barCollSW;
    public UIEventTrigger[] btnScript;

    [System.Serializable]
    public class skillBar {
        public UIProgressBar bar;
        public UISprite barSprite, skillSprite;
        public Color barSpriteColor = Color.white, skillSpriteColor = Color.white;
        public double timeTemp, barTimeTemp;
        public UILabel barTimeLabel;
        public UISprite subSkillSprite;
        public UILabel barName;
    }

    void Awake() {
        GetInst = this;
        for (int i = 0; i < barList.GetLength(0); i++) {
            //PI를 제외한 바는 모두 0으로 초기화
            if (i != 5 && i != 6 && i != 7 && i != 8) { barList[i].bar.value = 0; barList[i].skillSprite.spriteName = string.Empty; barList[i].timeTemp = 0; }
            //시간 Label Off
            if (barList[i].barTimeLabel != null) { barList[i].barTimeLabel.enabled = false; }
            //보조 스킬 Sprite Off
            if (barList[i].subSkillSprite != null) { barList[i].subSkillSprite.enabled = false; }
        }
    }
    public void setCool(int value) {
        barList[value].bar.value = 0;
        // The end time is in Photon network time, so a timeTemp of 8 at time 100 gives 108.
        // barCollSW must be at least as long as barList.
        barList[value].barTimeTemp = PhotonNetwork.time + barList[value].timeTemp;
        barList[value].barSprite.color = Color.white;
        barList[value].skillSprite.color = Color.white;
        barList[value].bar.gameObject.SetActive(true);
        barCollSW[value] = true;
    }
}

/*
 * Holds one player's lobby state (team, slot, champion pick, skin, country, spells, ready flag)
 * and mirrors it to every client through Photon RPCs. Each instance adds itself to mg_g's piList
 * on Start. The master client then picks a team and slot and broadcasts them with Sendteam. The
 * owning client broadcasts its country and spells, and redraws the teammate slot widgets once a
 * second. Sendready records picks and lets the master start the countdown once every player is
 * ready.
 */
using UnityEngine;
using System.Collections;

public class PI : Photon.MonoBehaviour {

	public PhotonView view;

	public bool readysw = false;
	/// <summary>
	/// Index 0 is the not-ready colour; Sendready indexes by (int)team, while teamCheckFunc uses 1
	/// for Blue and 2 for Red.
	/// </summary>
	public Color[] readyColor;
	public teamType team = teamType.None;
	/// <summary>
	/// Index into mg_g's createPosition spawn points; 999 marks a player who got no slot, and
	/// Sendready, Sendpi and createChamp then return early.
	/// </summary>
	public int posIndex = 0;
	public int teamPosIndex = 0;
	public p_ctr p_ctr = null;

	public int champSkinPick = 0;
	public string champPick = string.Empty;
	public string country = string.Empty;



	public string spell_1 = string.Empty;
	public string spell_2 = string.Empty;

	void Start () {
		mg_g.GetInst.piList.Add (this);

		if (view.isMine) {
			StartCoroutine (teamCheck ());

			photonView.RPC ("SendInfo", PhotonTargets.All, mg_g.GetInst.country, mg_pick.GetInst.spSprite[0].spriteName,mg_pick.GetInst.spSprite[1].spriteName);
		}
		
		if (PhotonNetwork.isMasterClient) {
			int rm = PhotonNetwork.room.maxPlayers;
			int rt = 0;
			int rp = 999;

			if (rm > 1) {

				int[] rInt = new int [2];
				for (int i =0; i < mg_g.GetInst.piList.Count; i++) {
					if (mg_g.GetInst.piList [i] != null) {
						if (mg_g.GetInst.piList [i].team == teamType.Blue) {
							rInt [0]++;
						} else if (mg_g.GetInst.piList [i].team == teamType.Red) {
							rInt [1]++;
						}
					}
				}
					
				// A team takes the player while it holds fewer than half of maxPlayers, and Blue
				// wins ties. With maxPlayers 10, 2 Blue and 3 Red, the player gets Blue slot 2 and
				// posIndex 2. With 3 Blue and 2 Red, the player gets Red teamPosIndex 2 and
				// posIndex 2 + 4 = 6. If both teams are full, rt stays 0 and rp stays 999.
				if (rInt [0] <= rInt [1] && rInt[0] < (rm / 2)) {
					rt = (int)teamType.Blue;
					rp = rInt [0];
					teamPosIndex = rInt [0];
				} else if (rInt [1] < (rm / 2)) {
					rt = (int)teamType.Red;
					rp = rInt [1] + 4;
					teamPosIndex = rInt [1];
				}
	

			} else {
				rt = (int)teamType.Blue;
				rp = 0;
				teamPosIndex = 0;
			}

			team = (teamType)rt;
			posIndex = rp;

			if (posIndex != 999) {
				photonView.RPC ("Sendteam", PhotonTargets.All, rt, rp,teamPosIndex);
			}
		}
	}

	[PunRPC]
	private void SendInfo(string value,string value2 , string value3){
		country = value;
		spell_1 = value2;
		spell_2 = value3;
	}

	void OnDestroy(){
		// Slot widgets show only the local player's team, so a departing player from the other
		// team has nothing to clear.
		if (posIndex == 999 || mg_g.GetInst.searchPI() == null || mg_g.GetInst.searchPI().team != team)
			return;
		mg_g.GetInst.tLabel_name [teamPosIndex].text = string.Empty;
		mg_g.GetInst.tLabel_name [teamPosIndex].color = readyColor [0];
		mg_g.GetInst.tLabel_type [teamPosIndex].text = string.Empty;
		mg_g.GetInst.tSprite_icon [teamPosIndex].spriteName = string.Empty;
		mg_g.GetInst.tSprite_icon [teamPosIndex].alpha = 0.2f;
		mg_g.GetInst.tSprite_border [teamPosIndex].color = readyColor [0];
	}
		
	[PunRPC]
	private void Sendready(bool sw , string value, int value2){
		if (posIndex == 999)
			return;
		champPick = value;
		champSkinPick = value2;

		if(mg_g.GetInst.searchPI() != null && mg_g.GetInst.searchPI().team == team){
			// Dims the picked champion in the pick grid, but only for teammates of the local
			// player.
			for (int i =0; i < mg_g.GetInst.clSprite.GetLength (0); i++) {
				if (mg_g.GetInst.clSprite [i].name.Equals (mg_b.GetInst.d_str (champPick))) {
					mg_g.GetInst.clSprite [i].alpha = 0.2f;
				}
			}
			mg_g.GetInst.tSprite_icon [teamPosIndex].spriteName = mg_b.GetInst.d_str (champPick) + "_0";
			mg_g.GetInst.tLabel_name [teamPosIndex].color = readyColor [(int)team];
		}
		readysw = sw;

		if (view.isMine){
			mg_g.GetInst.rdLabel.alpha = 0.35f;
		}


		if (!PhotonNetwork.isMasterClient)
			return;

		// The master counts ready entries in piList. When that count equals the room's player
		// count (4 of 4, say), it broadcasts a start time 5 seconds ahead in network time.
		int pc = PhotonNetwork.room.playerCount;
		int pcTemp = 0;
		for (int i =0; i < mg_g.GetInst.piList.Count; i++) {
			if (mg_g.GetInst.piList [i] != null && mg_g.GetInst.piList [i].readysw) {
				pcTemp++;
			}
		}

		if (pc == pcTemp) {
			mg_g.GetInst.photonView.RPC ("Sendstsw",PhotonTargets.All,PhotonNetwork.time + 5);
		}
	}

	[PunRPC]
	private void Sendteam(int value , int index , int tIndex){
		team = (teamType)value;
		posIndex = index;
		teamPosIndex = tIndex;
	}
		
	public void createChamp(){
		if (posIndex == 999)
			return;
		
		// Spawned as a scene object, so the room rather than this player owns it; Sendci then
		// hands it the team, this view's id, the spawn point for posIndex, the country, the skin
		// and the spells.
		GameObject rCham = PhotonNetwork.InstantiateSceneObject("Cp/" + mg_g.GetInst.champList[mg_b.GetInst.d_int (champPick)].name, Vector3.zero, Quaternion.identity, 0, null) as GameObject;
		rCham.GetComponent<p_ctr> ().photonView.RPC ("Sendci",PhotonTargets.All,(int)team,view.viewID, mg_g.GetInst.createPosition[posIndex].position,country, champSkinPick,spell_1,spell_2);
	}

	/// <summary>
	/// Runs when another player joins: the owner resends its info, and the master resends this
	/// entry's state through Sendpi so the newcomer catches up.
	/// </summary>
	void OnPhotonPlayerConnected(){
		if (view.isMine){
			photonView.RPC ("SendInfo", PhotonTargets.All, mg_g.GetInst.country, mg_pick.GetInst.spSprite[0].spriteName,mg_pick.GetInst.spSprite[1].spriteName);
		}

		if (posIndex == 999)
			return;

		if (PhotonNetwork.isMasterClient && team != teamType.None) {
			photonView.RPC ("Sendpi", PhotonTargets.All, readysw, (int)team, posIndex , champPick , teamPosIndex);
		}
	}

	[PunRPC]
	private void Sendpi(bool value, int value2, int value3 , string value4 , int value5){
		if (value3 == 999)
			return;
		readysw = value;
		team = (teamType)value2;
		posIndex = value3;
		champPick = value4;
		teamPosIndex = value5;
		if(mg_g.GetInst.searchPI() != null && mg_g.GetInst.searchPI().team == team){
			mg_g.GetInst.tSprite_icon [teamPosIndex].spriteName = mg_b.GetInst.d_str (champPick) + "_0";
		}
	}

	/// <summary>
	/// Keeps redrawing teammate slots until mg_g's stTemp becomes non-zero; the first redraw comes
	/// after the first one-second wait.
	/// </summary>
	IEnumerator teamCheck(){
		while (mg_g.GetInst.stTemp == 0) {
			yield return new WaitForSeconds (1);
			teamCheckFunc ();
		}
	}

	void teamCheckFunc(){
		for (int i = 0; i < mg_g.GetInst.piList.Count; i++) {
			if (mg_g.GetInst.piList [i] != null && mg_g.GetInst.piList [i].team != teamType.None) {

				int num = mg_g.GetInst.piList [i].teamPosIndex;
				if (num != 999) {
					PI rPi = mg_g.GetInst.searchPI ();
					if(rPi != null && mg_g.GetInst.piList [i].team == rPi.team){
						mg_g.GetInst.tLabel_name [num].text = mg_g.GetInst.piList [i].view.owner.name;

						if (!mg_g.GetInst.piList [i].readysw) {
							mg_g.GetInst.tLabel_name [num].color = readyColor [0];
						} else if (mg_g.GetInst.piList [i].team == teamType.Blue) {
							mg_g.GetInst.tLabel_name [num].color = readyColor [1];
						} else if (mg_g.GetInst.piList [i].team == teamType.Red) {
							mg_g.GetInst.tLabel_name [num].color = readyColor [2];
						}
						if (mg_g.GetInst.piList [i] == rPi) {
							mg_g.GetInst.tSprite_me [num].gameObject.SetActive (true);
						}
						mg_g.GetInst.tSprite_spell_1[num].spriteName = mg_g.GetInst.piList[i].spell_1;
						mg_g.GetInst.tSprite_spell_2[num].spriteName = mg_g.GetInst.piList[i].spell_2;
						mg_g.GetInst.tSprite_icon [num].alpha = 1;
					}
				}
			}
		}
	}
}

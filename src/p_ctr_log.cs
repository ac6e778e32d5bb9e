/*
 * Drives a networked unit through Photon. Awake and Start cache the transform, build the floating
 * bar and register the unit with the game manager, and the Sendci RPC then sets team, skin, spawn
 * point and ownership on every client. Update steps movement for moving units; for the locally
 * controlled character it also turns joystick input into func_move calls, which move the unit here
 * and relay SendMove to the other clients. Buffs, debuffs and sdValue_0 entries are added by RPC
 * on all clients, and the expiry timers that broadcast their removal are started only on the
 * controlling or calling client. fowFunc polls fog-of-war visibility and applies it through
 * hideFunc.
 */
using UnityEngine;
using System.Collections;


public partial class p_ctr:Photon.MonoBehaviour
{
	/// <summary>
	/// Only character and monster types cache a Rigidbody; for other types rigid stays as assigned.
	/// </summary>
	void Awake () 
	{
		tf=transform;

		if(objectType==objectType.Cp||objectType==objectType.Mo)
		{
			rigid=GetComponent<Rigidbody>();
		}
	}

	/// <summary>
	/// Each sList entry and objectIndex are passed through mg_b.GetInst.e here. Later code compares
	/// objectIndex with mg_b.GetInst.en entries, or reads it back with d_str or d_int.
	/// </summary>
	void  Start () 
	{
		createBar();
		transform.name=view.viewID.ToString()+"/"+teamCode;

		for(int a=0;a<sList.GetLength(0);a++)sList[a]=mg_b.GetInst.e(sList[a]);
		if(objectIndex.Length>0)objectIndex=mg_b.GetInst.e(objectIndex);

		tf.parent=mg_g.GetInst.managerObject[0];

		// The move and target markers go into a separate manager container, so they no longer
		// follow this unit's transform, and they start hidden.
		movePointObj.parent=mg_g.GetInst.managerObject[1];
		movePointObj.gameObject.SetActive(false);
		targetPointObj.parent=mg_g.GetInst.managerObject[1];
		targetPointObj.gameObject.SetActive(false);

		if(objectType==objectType.Cp)
		{
			mg_g.GetInst.pList.Add(this);
			mg_g.GetInst.playerList.Add(this);
		}

		// A monster with a NavMeshAgent has the agent disabled and is lifted to height 100. Sendci
		// later places it at value3 and re-enables the agent.
		if(objectType==objectType.Mo&&Navi!=null)
		{
			Navi.enabled=false;
			tf.position=new Vector3(tf.position.x,100,tf.position.z);
		}

		consw=true;
	}

	/// <summary>
	/// Instantiates the floating bar and points its follow script at barPosition, using the game
	/// and UI cameras. Sprites 0 and 3 are tinted white for team 0, green when the team matches the
	/// one from searchPI, and red otherwise; sprite 3 is tinted only if it exists. barFunc repeats
	/// this tint after Sendci has set the team.
	/// </summary>
	void createBar()
	{
		GameObject barTemp=(GameObject)Instantiate(barObj,Vector3.zero,Quaternion.identity);
		this.mg_bar=barTemp.GetComponent<mg_bar>();
		this.mg_bar.follow.target=barPosition;
		this.mg_bar.follow.gameCamera=mg_g.GetInst.cmrList[0];
		this.mg_bar.follow.uiCamera=mg_g.GetInst.cmrList[1];

		PI piTemp=mg_g.GetInst.searchPI();

		if(piTemp!=null)
		{
			if(team==0)
			{
				this.mg_bar.barSprite[0].color=Color.white;
				if(this.mg_bar.barSprite.GetLength(0)>3)
				{
					this.mg_bar.barSprite[3].color=Color.white;
				}
			}

			else if(team==piTemp.team)
			{
				this.mg_bar.barSprite[0].color=Color.green;
				if(this.mg_bar.barSprite.GetLength(0)>3)
				{
					this.mg_bar.barSprite[3].color=Color.green;
				}
			}

			else if(team!=piTemp.team)
			{
				this.mg_bar.barSprite[0].color=Color.red;
				if(this.mg_bar.barSprite.GetLength(0)>3)
				{
					this.mg_bar.barSprite[3].color=Color.red;
				}
			}
		}

		if(this.objectType==objectType.Cp)
		{
			// For a character with resource type 0, the bar's second element is hidden and the
			// shared HUD's second bar and label are cleared. Mana shows the second element.
			if(this.resourceType==0)
			{
				this.mg_bar.bar[1].alpha=0;
				mg_g.GetInst.pBar[1].value=0;
				mg_g.GetInst.pvLabel[1].text=string.Empty;
			}
			else if(this.resourceType==resourceType.Mana)
			{
				this.mg_bar.bar[1].alpha=1;
			}
		}

		this.mg_bar.target=barPosition;
	}

	void OnDisable()
	{
		if(movePointObj!=null)
		{
			movePointObj.gameObject.SetActive(false);
		}
	}

	void OnEnable()
	{
		// Before any room exists, the shadow object is left as it is.
		if(PhotonNetwork.room==null)
		{
			return;
		}

		shadowObj.SetActive(true);
	}


	/// <summary>
	/// Restarts the two-second timer that returns hideLock2 to 0, so repeated calls extend the lock
	/// instead of running several timers.
	/// </summary>
	public void funcLockExcute()
	{
		if(fowLockCoroutine!=null)StopCoroutine(fowLockCoroutine);
		fowLockCoroutine=fowLockFunc();
		StartCoroutine(fowLockCoroutine);
	}

	IEnumerator fowLockFunc()
	{
		yield return new WaitForSeconds(2);
		hideLock2=0;
	}

	/// <summary>
	/// Polls visibility for an object whose team differs from the local character's. Each pass sets
	/// fowState true and enables the collider for this team (team 1 uses fowColl[0]) for 0.2
	/// seconds. It calls hideFunc only when the state changed, or forces the object visible while
	/// hideLock2 is nonzero. If fowState was cleared during that window, the next pass waits 2
	/// seconds instead of 0.2. The loop ends when there are no colliders, when no local character
	/// exists or it shares this team, or after four one-second passes with team 0.
	/// </summary>
	IEnumerator fowFunc()
	{
		yield return new WaitForSeconds(1);

		checkCount=0;

		bool roop=true;
		if(fowColl.GetLength(0)==0)roop=false;

		while(roop)
		{
			int teamTemp=(int)team;

			if(teamTemp!=0)
			{
				if(mg_g.GetInst.p_ctr==null||mg_g.GetInst.p_ctr.team==team)
				{
					roop=false;
					yield return new WaitForSeconds(0);
				}
				else
				{
					fowState=true;
					fowColl[teamTemp-1].enabled=true;

					yield return new WaitForSeconds(0.2f);

					if(hideLock2==0)
					{
						if(fowState!=fowStateTemp)
						{
							hideFunc(fowState);
						}
					}
					else
					{
						hideFunc(false);
					}
					
					fowStateTemp=fowState;

					fowColl[teamTemp-1].enabled=false;

					float waitTimeTemp=0.2f;
					if(fowState==false)waitTimeTemp=2.0f;

					yield return new WaitForSeconds(waitTimeTemp);
				}
			}
			else
			{
				checkCount++;
				if(checkCount>3)roop=false;
				yield return new WaitForSeconds(1);
			}
		}
	}

	void Update () 
	{
		if(PhotonNetwork.room==null)
		{
			return;
		}

		// Runs once, and again after each master switch. Non-character objects are controlled by
		// the master client and released on all other clients, and the master also activates
		// sSync.
		if(consw)
		{
			if(PhotonNetwork.isMasterClient==true)
			{
				if(control==false&&objectType!=objectType.Cp)
				{
					control=true;
				}

				if(!GameObjectExtensions.GetActive(sSync.gameObject))
				{
					sSync.gameObject.SetActive(true);
				}
			}
			else
			{
				if(control==true&&objectType!=objectType.Cp)
				{
					control=false;
				}
			}

			consw=false;
		}

		// When egsw is true, all further per-frame work is skipped.
		if(mg_g.GetInst.egsw==true){return;}


		// Movement is stepped only while uObjsw is set. Otherwise an initPos height above 0.5 is
		// reset to 0.
		if(uObjsw)
		{
			if(moving)
			{
				func_move_excute();
			}
		}

		else
		{
			if(initPos.y>0.5f)initPos.y=0;
		}

		// Everything below runs only on the client that controls a character.
		if(control==false||objectType!=objectType.Cp)return;
		
		if(this.mg_bar.bar[0].value>0)
		{
			if(UIJoystick.GetInst().mPressed)
			{
				int animIndex=anim.GetInteger("state");
				
				// Steering is accepted only while the state parameter is 0 or 1, or while animLock
				// is set.
				if(animIndex==0||animIndex==1||animLock)
				{
					joystickPress=true;
					joystickDirection=UIJoystick.GetInst().dirTemp;

					// joystickTimer limits move commands to one per 0.03 seconds. Changing
					// direction zeroes the timer, so the next frame issues a move at once.
					if(joystickTimer>0)
					{
						if(joystickDirection!=joystickDirection2)
						{
							joystickTimer=0;
						}
						else
						{
							joystickTimer-=Time.deltaTime;
						}
					}
					else
					{
						Vector3 targetPos=new Vector3(transform.position.x,transform.position.y,transform.position.z);

						// The target lies 2.5 units from the unit along the normalized joystick
						// offset, with the offset's x and y mapped to world x and z. For example,
						// an offset of (3,4) normalizes to (0.6,0.8) and moves the target by (1.5,
						// 0, 2). A zero offset targets the current position.
						Vector3 pos=UIJoystick.GetInst().target.position-UIJoystick.GetInst().dirObj.position;
						float dis=pos.magnitude;
						Vector3 dir=dis>0?pos/dis:Vector3.zero;
						targetPos+=new Vector3(dir.x,0,dir.y)*2.5f;

						func_move(targetPos);
						joystickTimer=0.03f;
						joystickDirection2=UIJoystick.GetInst().dirTemp;
					}
				}
			}
			else
			{
				// On release, a move to the current position stops the unit and sends that stop to
				// the other clients.
				if(joystickPress)
				{
					joystickPress=false;
					joystickTimer=0.03f;
				
					func_move(tf.position);
				}
			}
		}
		else
		{
			// While bar 0 is at zero or below, the joystick pans the camera instead. Each frame
			// adds joystick position times deltaTime times 0.3 to the camera's x and z, and pins y
			// to 0.
			cmr_ctr.GetInst.tf.position=new Vector3(cmr_ctr.GetInst.tf.position.x+UIJoystick.GetInst().position.x*Time.deltaTime*0.3f,0
				                                             ,cmr_ctr.GetInst.tf.position.z+UIJoystick.GetInst().position.y*Time.deltaTime*0.3f);
		}
	}
	
	/// <summary>
	/// On a left click, a raycast of up to 100 units that hits layer 10 (outside a ClickUI
	/// selection) makes the matching pList entry the marked target. The marker is green when that
	/// entry's teamCode equals the local character's and red otherwise. The marker is shown even
	/// when no entry matched.
	/// </summary>
	void func_click()
	{
		//마우스 이동좌표값
		if(Input.GetMouseButtonDown(0))
		{
			Ray ray2 = Camera.main.ScreenPointToRay(Input.mousePosition);
			RaycastHit hit;
			if(Physics.Raycast(ray2, out hit, 100))
			{
				int layerTemp=hit.transform.gameObject.layer;
				string tagTemp=UICamera.selectedObject.transform.tag;

				if(tagTemp.Equals("ClickUI")==false)
				{
					if(layerTemp==10)//타깃
					{
						targetPointObjTemp=null;
						targetPointObj.gameObject.SetActive(false);

						for(int a=0;a<mg_g.GetInst.pList.Count;a++)
						{
							if(mg_g.GetInst.pList[a]!=null)
							{
								if(mg_g.GetInst.pList[a].gameObject==hit.transform.gameObject)
								{
									if(mg_g.GetInst.pList[a].teamCode.Equals(mg_g.GetInst.p_ctr.teamCode))
									{
										targetPointObjTemp=hit.transform;
										targetPointParticle.startColor=Color.green;
									}
									else
									{
										targetPointObjTemp=hit.transform;
										targetPointParticle.startColor=Color.red;
									}
								}
							}
						}

						targetPointObj.gameObject.SetActive(true);
					}
				}
			}
		}
	}

	/// <summary>
	/// Shows the move marker at value. It plays the run state from time 0 if the state parameter is
	/// 0 and run is not already playing, and moves state 0 or 1 to 1. It then flags moving and sets
	/// the agent destination if the agent is enabled. Other clients receive SendMove with the
	/// current position as well as the destination.
	/// </summary>
	public void func_move(Vector3 value)
	{
		movePointObj.transform.position=value;
		movePointObj.gameObject.SetActive(true);
				
		if(anim!=null&&animLock==false)
		{
			float animIndex=anim.GetInteger("state");
			
			if(animIndex==0)
			{
				if(anim.GetCurrentAnimatorStateInfo(0).fullPathHash!=Animator.StringToHash("Base Layer.run"))
				{
					anim.SetTime(0);
					anim.Play("run");
				}
			}
			
			if(animIndex==0||animIndex==1)
			{
				anim.SetInteger("state",1);
			}
		}

		moving=true;
		desPos=value;

		if(Navi!=null)
		{
			Navi.stoppingDistance=0;
		}
		if(Navi!=null&&Navi.enabled==true)
		{
			Navi.SetDestination(value);
		}
		
		photonView.RPC("SendMove",PhotonTargets.Others,tf.position,value);
	}

	/// <summary>
	/// Within 0.1 units of desPos, the unit snaps to it, stops moving and sets state to 0.
	/// Otherwise it turns toward the agent's velocity at 15 times deltaTime, and hState becomes
	/// 0.1. hState then feeds a parameter or bar that depends on which of three mg_b.GetInst.en
	/// values objectIndex equals.
	/// </summary>
	void func_move_excute()
	{
		float hState=0.0f;

		if(Vector3.Distance(tf.position,desPos)<=0.1f)
		{
			moving=false;
			tf.position=desPos;
			
			if(anim!=null&&animLock==false)
			{
				anim.SetInteger("state",0);
			}
			
			if(control)
			{
				movePointObj.gameObject.SetActive(false);
			}
		}
		else
		{
			if(Navi.velocity!=Vector3.zero&&rotLock==false)
				tf.rotation=Quaternion.Lerp(tf.rotation,Quaternion.LookRotation(Navi.velocity),Time.deltaTime*15);
			
			hState=0.1f;
		}

		if(objectIndex.Equals(mg_b.GetInst.en[6]))
		{
			if(hState!=anim.GetFloat("hState"))
			{
				anim.SetFloat("hState",hState);
			}
		}

		else if(control&&objectIndex.Equals(mg_b.GetInst.en[10]))
		{
			// The third bar fills at 0.05 per second, so from empty it reaches 1 and turns fully
			// opaque after 20 seconds.
			this.mg_bar.bar[2].value+=0.05f*Time.deltaTime;

			if(this.mg_bar.bar[2].value>=1)
			{
				this.mg_bar.bar[2].alpha=1;
			}
			else
			{
				this.mg_bar.bar[2].alpha=0.7f;
			}
		}

		else if(control&&objectIndex.Equals(mg_b.GetInst.en[25]))
		{
			if(anim.GetInteger("state")==13)
			{
				anim.SetFloat("sub_0",hState);
			}
		}
	}

	/// <summary>
	/// The remote side of func_move. The sender's position is stored in curtPos but applied only
	/// when the local copy is more than 2 units away. A 1.5-unit gap keeps the local position; a
	/// 2.5-unit gap snaps to it.
	/// </summary>
	[PunRPC]void SendMove(Vector3 cpos,Vector3 pos,PhotonMessageInfo info)
	{
		curtPos=cpos;

		if(Vector3.Distance(tf.position,cpos)>2.0f)
		{
			tf.position=cpos;
		}
		
		desPos=pos;

		if(anim!=null&&animLock==false)
		{
			float animIndex=anim.GetInteger("state");
			
			if(animIndex==0)
			{
				if(anim.GetCurrentAnimatorStateInfo(0).fullPathHash!=Animator.StringToHash("Base Layer.run"))
				{
					anim.SetTime(0);
					anim.Play("run");
				}
			}
			
			if(animIndex==0||animIndex==1)
			{
				anim.SetInteger("state",1);
			}
		}

		moving=true;
		if(Navi!=null)
		{
			Navi.stoppingDistance=0;
		}

		if(Navi!=null&&Navi.enabled==true)
		{
			Navi.SetDestination(desPos);
		}
	}

	[PunRPC]void SendPos(Vector3 posTemp,PhotonMessageInfo info)
	{
		tf.position=posTemp;
	}

	/// <summary>
	/// Sets up a unit on every client. value is the team number, value2 the view ID looked up in
	/// piList, value3 the spawn point, value4 the country sprite name, and sCode the skin index.
	/// </summary>
	[PunRPC]void Sendci(int value,int value2,Vector3 value3,string value4,int sCode,string spell1,string spell2,PhotonMessageInfo info)
	{
		team=(teamType)value;
		spell_1=spell1;
		spell_2=spell2;

		// Only the fog collider for this team stays active; team 1 keeps fowColl[0].
		for(int a=0;a<fowColl.GetLength(0);a++)
		{
			if(a+1==value)
			{
				fowColl[a].gameObject.SetActive(true);
			}
			else
			{
				fowColl[a].gameObject.SetActive(false);
			}
		}

		// Stopping the earlier run first keeps a single fowFunc loop per unit.
		if(fowCoroutine!=null)StopCoroutine(fowCoroutine);
		fowCoroutine=fowFunc();
		StartCoroutine(fowCoroutine);

		country=value4;
		
		// Blue puts collObj on layer 11 and Red on layer 12; any other team keeps its current
		// layer.
		if(team==teamType.Blue)
		{
			collObj.gameObject.layer=11;
		}
		else if(team==teamType.Red)
		{
			collObj.gameObject.layer=12;
		}

		StartCoroutine(barFunc());

		PI piTemp=null;

		for(int a=0;a<mg_g.GetInst.piList.Count;a++)
		{
			if(mg_g.GetInst.piList[a]!=null)
			{
				if(mg_g.GetInst.piList[a].view.viewID==value2)
				{
					piTemp=mg_g.GetInst.piList[a];
				}
			}
		}

		//mpSetting
		bool select=false;
		// Claims only the first minimap marker that has no target. If every marker is taken, pmp
		// is left as it was.
		for(int a=0;a<mg_map.GetInst().pmpList.GetLength(0);a++)
		{
			if(select==false&&mg_map.GetInst().pmpList[a].target==null)
			{
				select=true;

				string indexTemp=objectIndex;
				if(indexTemp.Length>3)indexTemp=mg_b.GetInst.d_str(indexTemp);
				mg_map.GetInst().pmpList[a].sprite.spriteName=indexTemp+"_0";
				mg_map.GetInst().pmpList[a].target=tf;
				mg_map.GetInst().pmpList[a].p_ctr=this;
				
				if(team==teamType.Blue)
				{
					mg_map.GetInst().pmpList[a].border.color=new Color(0,0.85f,1);
				}
				else if(team==teamType.Red)
				{
					mg_map.GetInst().pmpList[a].border.color=new Color(1,0,0);
				}

				mg_map.GetInst().pmpList[a].gameObject.SetActive(true);
				pmp=mg_map.GetInst().pmpList[a];
			}
		}


		// An sCode in range selects that skin's Animator and mesh and activates only that child.
		// An out-of-range code keeps the current ones.
		if(objectList.GetLength(0)-1>=sCode)
		{
			skinCode=sCode;
			anim=objectList[sCode];
			meshTemp=meshList[sCode];

			for(int a=0;a<objectList.GetLength(0);a++)
			{
				if(a==sCode)
				{
					objectList[a].gameObject.SetActive(true);
				}
				else
				{
					objectList[a].gameObject.SetActive(false);
				}
			}
		}

		// Ownership is decided by comparing the owner's name with the local player name. Only that
		// client takes control, the camera, the HUD labels, the fps_cp loop and the rune buffs.
		if(piTemp!=null&&piTemp.view.owner.name.Equals(PhotonNetwork.playerName))
		{
			control=true;
			
			cmr_ctr.GetInst.target=transform;
			mg_g.GetInst.p_ctr=this;

			for(int i=0;i<mg_g.GetInst.staLabel.GetLength(0);i++)
			{
				// Stat labels 8, 14 and 15 show the d_str text of the stored value; every other
				// index shows d_float rounded to a whole number.
				if(i!=8&&i!=14&&i!=15)mg_g.GetInst.staLabel[i].text=(Mathf.Round(mg_b.GetInst.d_float(this.p_sta.statInfo[i].b))).ToString();
				else mg_g.GetInst.staLabel[i].text=mg_b.GetInst.d_str(this.p_sta.statInfo[i].b);
			}
			
			mg_g.GetInst.cur_x(0);
			StartCoroutine(setBar());

			this.p_sta.cur_stat(0);
			
			mg_g.GetInst.pLabel[0].text=PhotonNetwork.playerName;
			
			string indexTemp=objectIndex;
			if(indexTemp.Length>3)indexTemp=mg_b.GetInst.d_str(indexTemp);
			mg_g.GetInst.pSprite[0].spriteName=indexTemp+"_0";
			
			StartCoroutine(fps_cp());

			collTemp.enabled=true;

			photonView.RPC("Sendon",PhotonTargets.All,PhotonNetwork.playerName);
			
			//부적값 코드
			for(int i=0;i<ui.GetInst.runeStatList.GetLength(0);i++)
			{
				// Each rune stat not equal to mg_b.GetInst.en[0] is broadcast as a buff with code
				// 200 plus its index and a duration of 9999, so rune i uses crt_off_bf[200+i].
				if(ui.GetInst.runeStatList[i].Equals(mg_b.GetInst.en[0])==false)
				{
					photonView.RPC("Send_bf",PhotonTargets.All,200+i,9999f,mg_b.GetInst.d_float(ui.GetInst.runeStatList[i]),PhotonNetwork.time,i);
				}
			}
		}

		initPos=value3;
		// The agent is switched off while the unit is placed at the spawn point and then switched
		// back on. Without an agent, the position is not changed here.
		if(Navi!=null)
		{
			Navi.enabled=false;
			tf.position=value3;
			Navi.enabled=true;
		}
	}

	/// <summary>
	/// The owning client sends this from Sendci, so every copy stores the owner's player name for
	/// its bar label.
	/// </summary>
	[PunRPC]void Sendon(string value,PhotonMessageInfo info)
	{
		objectName=value;
	}

	/// <summary>
	/// Retries every 0.1 seconds until mg_bar exists, then labels a character bar with its name and
	/// level "1". barFunc later replaces the level with cLvFunc.
	/// </summary>
	IEnumerator setBar()
	{
		bool temp=false;
		while(temp==false)
		{
			yield return new WaitForSeconds(0.1f);

			if(this.mg_bar!=null)
			{
				temp=true;

				if(this.objectType==objectType.Cp)
				{
					this.mg_bar.label[0].text=objectName;
					this.mg_bar.label[1].text="1";
				}
			}
		}
	}

	/// <summary>
	/// After a one-second delay, repeats createBar's team tint and fills in name, level and country
	/// sprite for characters. Bar 2 is shown for the controlling client's en[10] unit and hidden on
	/// copies not controlled here; the whole bar is then activated. Nothing happens if searchPI
	/// returns null.
	/// </summary>
	public IEnumerator barFunc()
	{
		yield return new WaitForSeconds(1);

		if(this.mg_bar!=null)
		{
			PI piTemp=mg_g.GetInst.searchPI();

			if(piTemp!=null)
			{
				if(team==0)
				{
					this.mg_bar.barSprite[0].color=Color.white;
					if(this.mg_bar.barSprite.GetLength(0)>3)
					{
						this.mg_bar.barSprite[3].color=Color.white;
					}
				}

				else if(team==piTemp.team)
				{
					this.mg_bar.barSprite[0].color=Color.green;
					if(this.mg_bar.barSprite.GetLength(0)>3)
					{
						this.mg_bar.barSprite[3].color=Color.green;
					}
				}

				else if(team!=piTemp.team)
				{
					this.mg_bar.barSprite[0].color=Color.red;
					if(this.mg_bar.barSprite.GetLength(0)>3)
					{
						this.mg_bar.barSprite[3].color=Color.red;
					}
				}
				
				if(this.objectType==objectType.Cp)
				{
					this.mg_bar.label[0].text=objectName;
					this.mg_bar.label[1].text=this.p_sta.cLvFunc().ToString();
					this.mg_bar.barSprite[4].spriteName=country;

					if(control)
					{
						if(objectIndex.Equals(mg_b.GetInst.en[10]))
						{
							this.mg_bar.bar[2].gameObject.SetActive(true);
						}
					}
					else
					{
						this.mg_bar.bar[2].gameObject.SetActive(false);
					}
				}
				
				this.mg_bar.gameObject.SetActive(true);
			}
		}
	}

	/// <summary>
	/// Every 5 seconds, while this is the local character and bar 0 is above zero, it broadcasts
	/// cur_stat(14) when bar 0 is below 1, or 0 when bar 0 is full. Sendfps_cp adds that amount to
	/// tValue_0_r on every client.
	/// </summary>
	public IEnumerator fps_cp()
	{
		while(true)
		{
			yield return new WaitForSeconds(5);

			if(mg_g.GetInst.p_ctr==this&&this.mg_bar.bar[0].value>0)
			{
				float valueTemp=0;

				if(this.mg_bar.bar[0].value<1)valueTemp=this.p_sta.cur_stat(14);
				
				photonView.RPC("Sendfps_cp",PhotonTargets.All,valueTemp);
			}
		}
	}

	[PunRPC]void Sendfps_cp(float value)
	{
		this.p_sta.tValue_0_r+=value;
		this.p_sta.setHPbar(reason_type.na);
	}

	/// <summary>
	/// A viewid of 0 clears target; otherwise the active pList entry with that view ID becomes
	/// target. When a Tw or Nx object targets the local character, a red ping is spawned at the
	/// camera position, at height 0.01, and turned off after 4 seconds.
	/// </summary>
	[PunRPC]void Sendtarget(Vector3 value,int viewid)
	{
		if(viewid==0)
		{
			target=null;
		}
		else
		{
			for(int a=0;a<mg_g.GetInst.pList.Count;a++)
			{
				if(mg_g.GetInst.pList[a]!=null&&GameObjectExtensions.GetActive(mg_g.GetInst.pList[a].gameObject)&&mg_g.GetInst.pList[a].view.viewID==viewid)
				{
					target=mg_g.GetInst.pList[a];

					if(this.objectType==objectType.Tw||this.objectType==objectType.Nx)
					{
						if(mg_g.GetInst.p_ctr!=null&&mg_g.GetInst.pList[a]==mg_g.GetInst.p_ctr)
						{
							GameObject objectTemp=mg_ping.GetInst.pObjectPool[1].poolTemp.NewItem(mg_ping.GetInst.viewPing[1] );

							Vector3 posTemp=cmr_ctr.GetInst.tf.position;
							posTemp.y=0.01f;
							objectTemp.transform.position=posTemp;

							Color colTemp=Color.red;
							objectTemp.GetComponent<ParticleSystem>().startColor=colTemp;

							StartCoroutine(mg_ping.GetInst.particleOff(objectTemp,4.0f,1));
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Returns true by default. It returns false only when bar 0 is above zero, dEffect is
	/// disabled, state is true, PhotonNetwork.time has reached btnTime[value], button 0 also has
	/// ccType[9] at 0, and stateFunc(value) is false. When button 0 is otherwise ready but
	/// ccType[9] is nonzero, a message is shown and true is returned.
	/// </summary>
	public bool btnEnableCheck(int value,bool state)
	{
		bool rBool=true;

		if(this.mg_bar.bar[0].value>0)
		{
			if(cmr_ctr.GetInst.dEffect.enabled==false)
			{
				if(state==true)
				{
					if(PhotonNetwork.time>=this.p_sta.btnTime[value])
					{
						if(value!=0||(value==0&&this.p_cc.ccType[9]==0))
						{
							if(stateFunc(value)==false)
							{
								rBool=false;
							}
						}
						else
						{
							mg_msg.GetInst.setMsg_0("실명 상태!");
						}
					}
				}
			}
		}
		
		return rBool;
	}

	/// <summary>
	/// Uses d_int of objectIndex with the animator parameters. Code 2 returns true when state is
	/// 10; code 6 when sub_0 is 0.1 or state is 12 (not for index 2); code 14 when state is 13.
	/// Indices 5, 6 and 7 always return false (only 5 and 6 for code 14), as do all other codes.
	/// </summary>
	public bool stateFunc(int index)
	{
		bool rety=false;
		int animIndex=mg_b.GetInst.d_int(objectIndex);

		if(animIndex==2)
		{
			if(index!=5&&index!=6&&index!=7)
			{
				if(anim.GetInteger("state")==10)rety=true;
			}
		}

		else if(animIndex==6)
		{
			if(index!=5&&index!=6&&index!=7)
			{
				// In this class, sub_0 is written only by func_move_excute, as 0 or 0.1f, so this
				// exact float comparison matches that literal.
				if(anim.GetFloat("sub_0")==0.1f)
				{
					rety=true;
				}
				else if(index!=2&&index!=5&&index!=6&&index!=7&&anim.GetInteger("state")==12)
				{
					rety=true;
				}
			}
		}

		else if(animIndex==14)
		{
			if(index!=5&&index!=6)
			{
				if(anim.GetInteger("state")==13)
				{
					rety=true;
				}
			}
		}
		
		return rety;
	}

	/// <summary>
	/// Does nothing without a local character, for the local character itself, for its teammates,
	/// or while hideLock is nonzero. Hiding turns off the shadow, mesh and minimap marker and fades
	/// the body sprite to 0.01. Showing restores them only while uObjsw is set, and restores the
	/// body sprite only when bar 0 is above zero.
	/// </summary>
	public void hideFunc(bool value)
	{
		if(mg_g.GetInst.p_ctr==null||mg_g.GetInst.p_ctr==this||mg_g.GetInst.p_ctr.team==this.team||hideLock!=0)return;

		if(value==true)
		{
			shadowObj.SetActive(false);
			this.mg_bar.bodySprite.alpha=0.01f;
			meshTemp.enabled=false;

			if(this.objectType==objectType.Cp)
			{
				this.pmp.gameObject.SetActive(false);
			}
			else if(this.objectType==objectType.Mo)
			{
				if(momp!=null)
				{
					momp.gameObject.SetActive(false);
				}
			}
		}
		else
		{
			if(uObjsw)
			{
				shadowObj.SetActive(true);
				if(this.mg_bar.bar[0].value>0)
				{
					this.mg_bar.bodySprite.alpha=1;
				}
				meshTemp.enabled=true;

				if(this.objectType==objectType.Cp)
				{
					this.pmp.gameObject.SetActive(true);
				}
				else if(this.objectType==objectType.Mo)
				{
					if(momp!=null)
					{
						momp.gameObject.SetActive(true);
					}
				}
			}
		}
	}

	/// <summary>
	/// Non-null while a return is pending on the controlling client. returnFunc sends no new
	/// request until Sendreturn or Sendreturn_off clears it.
	/// </summary>
	public IEnumerator returnCoroutine;
	double returnTime;
	/// <summary>
	/// Broadcasts a return due 7 seconds after the current network time.
	/// </summary>
	public void returnFunc()
	{
		if(returnCoroutine==null)
		{
			photonView.RPC("Sendreturn_on",PhotonTargets.All,PhotonNetwork.time+7);
		}
	}

	/// <summary>
	/// Every client records returnTime, but only the controlling client runs the check and shows
	/// returnObj.
	/// </summary>
	[PunRPC]void Sendreturn_on(double value)
	{
		returnTime=value;

		if(control)
		{
			if(returnCoroutine==null)
			{
				returnCoroutine=returnFuncCheck();
			}
			StartCoroutine(returnCoroutine);

			returnObj.SetActive(true);
		}
	}

	[PunRPC]void Sendreturn_off()
	{
		returnCoroutine=null;
		returnObj.SetActive(false);
	}
					
	/// <summary>
	/// Checks every 0.1 seconds. Leaving the idle animation state cancels the return on all
	/// clients; staying idle until returnTime broadcasts Sendreturn.
	/// </summary>
	IEnumerator returnFuncCheck()
	{
		bool roopsw=true;

		while(roopsw)
		{
			yield return new WaitForSeconds(0.1f);

			if(anim .GetCurrentAnimatorStateInfo(0).fullPathHash!=Animator.StringToHash("Base Layer.idle"))
			{
				roopsw=false;
				photonView.RPC("Sendreturn_off",PhotonTargets.All);
			}
			else if(PhotonNetwork.time>=returnTime)
			{
				roopsw=false;
				photonView.RPC("Sendreturn",PhotonTargets.All);//어뷰징방지
			}
		}
	}

	/// <summary>
	/// Places the unit at initPos with the agent toggled off, zeroes tValue_0 and tValue_0_r,
	/// refreshes the HP bar and ends the pending return.
	/// </summary>
	[PunRPC]void Sendreturn()
	{
		Navi.enabled=false;
		tf.position=initPos;
		Navi.enabled=true;
		
		this.p_sta.tValue_0=0;
		this.p_sta.tValue_0_r=0;
		this.p_sta.setHPbar(reason_type.na);
		
		returnCoroutine=null;

		returnObj.SetActive(false);
	}

	[PunRPC]void Sendsp_army()
	{
		this.p_sta.tValue_0=0;
		this.p_sta.tValue_0_r=0;
		this.p_sta.setHPbar(reason_type.na);
	}
	
	[PunRPC]void Sendsp_enermy()
	{
		this.p_sta.tValue_0+=9999;
		this.p_sta.setHPbar(reason_type.na);
	}

	/// <summary>
	/// Sends the unit to initPos and marks it out. On a client with a local character, it then
	/// counts that character's teammates not marked out, stores the count in aCount through
	/// mg_b.GetInst.e, and lights that many srdSprite entries while dimming the rest.
	/// </summary>
	[PunRPC]void SendoutPlayer()
	{
		Navi.enabled=false;
		tf.position=initPos;
		Navi.enabled=true;
		Navi.SetDestination(initPos);

		outPlayer=true;

		if(mg_g.GetInst.p_ctr==null)
		{
			return;
		}
		
		mg_srd.GetInst.aCount=mg_b.GetInst.e("0");

		for(int j=0;j<mg_g.GetInst.playerList.Count;j++)
		{
			if(mg_g.GetInst.playerList[j]!=null)
			{
				if(mg_g.GetInst.playerList[j].team==mg_g.GetInst.p_ctr.team)
				{
					if(!mg_g.GetInst.playerList[j].outPlayer)
					{
						mg_srd.GetInst.aCount=mg_b.GetInst.e(mg_b.GetInst.d_int(mg_srd.GetInst.aCount)+1);
					}
				}
			}
		}
		
		for(int i=0;i<mg_srd.GetInst.srdSprite.GetLength(0);i++)
		{
			mg_srd.GetInst.srdSprite[i].alpha=0.2f;
			mg_srd.GetInst.srdSprite[i].color=Color.black;
		}
		
		for(int ii=0;ii<mg_b.GetInst.d_int(mg_srd.GetInst.aCount);ii++)
		{
			mg_srd.GetInst.srdSprite[ii].alpha=1;
			mg_srd.GetInst.srdSprite[ii].color=new Color(0.063f,0.25f,0.25f);
		}
	}

	/// <summary>
	/// A new call replaces any earlier look target. LooAtFunc faces value every 0.01 seconds until
	/// roopTimer reaches 0.05, which takes about five passes.
	/// </summary>
	public void LooAtPosition(Vector3 value)
	{
		if(LooAtCoroutine!=null)StopCoroutine(LooAtCoroutine);
		LooAtCoroutine=LooAtFunc(value);
		StartCoroutine(LooAtCoroutine);
	}

	IEnumerator LooAtCoroutine;
	IEnumerator LooAtFunc(Vector3 value)
	{
		bool roop=true;
		float roopTimer=0;

		while(roop)
		{
			tf.LookAt(value);
			roopTimer+=0.01f;
			yield return new WaitForSeconds(0.01f);

			if(roopTimer>=0.05f)roop=false;
		}
	}

	/// <summary>
	/// value is the buff code, value2 the duration, value3 the amount, value4 the start time and
	/// value5 the stat index. An unexpired entry with the same code is updated in place, with
	/// expiry value4 plus value2. Otherwise a new entry is appended, even if an expired one with
	/// that code remains. Stats 0 and 17 also refresh the HP bar. Only the controlling client
	/// schedules offbf, which broadcasts Sendoff_bf once the duration has passed.
	/// </summary>
	[PunRPC]void Send_bf(int value,float value2,float value3,double value4,int value5)
	{
		bool rety=false;

		for(int a=0;a<this.p_sta.statInfo[value5].incCode.Count;a++)
		{
			if(this.p_sta.statInfo[value5].incCode[a]==value)
			{
				if(PhotonNetwork.time<this.p_sta.statInfo[value5].incTime[a])
				{
					rety=true;
					
					this.p_sta.statInfo[value5].incValue[a]=mg_b.GetInst.e(value3);
					this.p_sta.statInfo[value5].incTime[a]=value4+value2;
					this.p_sta.cur_stat(value5);
					
					if(value5==0||value5==17)
					{
						this.p_sta.setHPbar(reason_type.na);
					}

					if(control)
					{
						if(crt_off_bf[value]!=null)StopCoroutine(crt_off_bf[value]);
						crt_off_bf[value]=offbf(value,value2,value5);
						if(GameObjectExtensions.GetActive(this.gameObject))StartCoroutine(crt_off_bf[value]);
					}
				}
			}
		}
		
		if(rety==false)
		{
			this.p_sta.statInfo[value5].incValue.Add(mg_b.GetInst.e(value3));
			this.p_sta.statInfo[value5].incCode.Add(value);
			this.p_sta.statInfo[value5].incTime.Add(value4+value2);
			this.p_sta.cur_stat(value5);
			
			if(value5==0||value5==17)
			{
				this.p_sta.setHPbar(reason_type.na);
			}

			if(control)
			{
				if(crt_off_bf[value]!=null)StopCoroutine(crt_off_bf[value]);
				crt_off_bf[value]=offbf(value,value2,value5);
				if(GameObjectExtensions.GetActive(this.gameObject))StartCoroutine(crt_off_bf[value]);
			}
		}
	}

	public IEnumerator offbf(int value,float time,int value5)
	{
		yield return new WaitForSeconds(time);
		photonView.RPC("Sendoff_bf",PhotonTargets.All,value,value5);
	}

	/// <summary>
	/// Walks backward so that RemoveAt keeps the remaining indices valid, dropping every entry with
	/// this code from all three parallel lists.
	/// </summary>
	[PunRPC]void Sendoff_bf(int value,int value2)
	{
		for(int a=this.p_sta.statInfo[value2].incCode.Count-1;a>=0;a--)
		{
			if(this.p_sta.statInfo[value2].incCode[a]==value)
			{
				this.p_sta.statInfo[value2].incCode.RemoveAt(a);
				this.p_sta.statInfo[value2].incValue.RemoveAt(a);
				this.p_sta.statInfo[value2].incTime.RemoveAt(a);
			}
		}

		this.p_sta.cur_stat(value2);

		if(value2==0||value2==17)
		{
			this.p_sta.setHPbar(reason_type.na);
		}
	}

	/// <summary>
	/// Mirrors Send_bf on the dec lists, except that the HP bar is never refreshed here or in
	/// Sendoff_dbf.
	/// </summary>
	[PunRPC]void Send_dbf(int value,float value2,float value3,double value4,int value5)
	{
		bool rety=false;

		for(int a=0;a<this.p_sta.statInfo[value5].decCode.Count;a++)
		{
			if(this.p_sta.statInfo[value5].decCode[a]==value)
			{
				if(PhotonNetwork.time<this.p_sta.statInfo[value5].decTime[a])
				{
					rety=true;
					
					this.p_sta.statInfo[value5].decValue[a]=mg_b.GetInst.e(value3);
					this.p_sta.statInfo[value5].decTime[a]=value4+value2;
					this.p_sta.cur_stat(value5);
					
					if(control)
					{
						if(crt_off_dbf[value]!=null)StopCoroutine(crt_off_dbf[value]);
						crt_off_dbf[value]=offdbf(value,value2,value5);
						if(GameObjectExtensions.GetActive(this.gameObject))StartCoroutine(crt_off_dbf[value]);
					}
				}
			}
		}
		
		if(rety==false)
		{
			this.p_sta.statInfo[value5].decValue.Add(mg_b.GetInst.e(value3));
			this.p_sta.statInfo[value5].decCode.Add(value);
			this.p_sta.statInfo[value5].decTime.Add(value4+value2);
			this.p_sta.cur_stat(value5);

			if(control)
			{
				if(crt_off_dbf[value]!=null)StopCoroutine(crt_off_dbf[value]);
				crt_off_dbf[value]=offdbf(value,value2,value5);
				if(GameObjectExtensions.GetActive(this.gameObject))StartCoroutine(crt_off_dbf[value]);
			}
		}
	}

	public IEnumerator offdbf(int value,float time,int value5)
	{
		yield return new WaitForSeconds(time);
		photonView.RPC("Sendoff_dbf",PhotonTargets.All,value,value5);

	}
	
	[PunRPC]void Sendoff_dbf(int value,int value2)
	{
		for(int a=this.p_sta.statInfo[value2].decCode.Count-1;a>=0;a--)
		{
			if(this.p_sta.statInfo[value2].decCode[a]==value)
			{
				this.p_sta.statInfo[value2].decCode.RemoveAt(a);
				this.p_sta.statInfo[value2].decValue.RemoveAt(a);
				this.p_sta.statInfo[value2].decTime.RemoveAt(a);
			}
		}

		this.p_sta.cur_stat(value2);
	}

	/// <summary>
	/// Adds an sdValue_0 entry on every client and schedules its removal after time seconds on the
	/// calling client only.
	/// </summary>
	public void sd_onFunc(int code,float value,float time)
	{
		photonView.RPC("Sendsd_on",PhotonTargets.All,code,value);
		StartCoroutine(sd_offFunc(code,time));
	}

	[PunRPC]void Sendsd_on(int code,float value)
	{
		p_sta.sdClass sdc=new p_sta.sdClass();
		sdc.code=code;
		sdc.value=value;
		this.p_sta.sdValue_0.Add(sdc);
		
		this.p_sta.setHPbar(reason_type.na);
	}

	IEnumerator sd_offFunc(int code,float time)
	{
		yield return new WaitForSeconds(time);
		photonView.RPC("Sendsd_off",PhotonTargets.All,code);
	}

	[PunRPC]void Sendsd_off(int code)
	{
		for(int a=0;a<this.p_sta.sdValue_0.Count;a++)
		{
			if(this.p_sta.sdValue_0[a].code==code)
			{
				this.p_sta.sdValue_0.RemoveAt(a);
			}
		}
		
		this.p_sta.setHPbar(reason_type.na);
	}

	/// <summary>
	/// Setting consw makes the next Update reassign control for the new master.
	/// </summary>
	void OnMasterClientSwitched(PhotonPlayer player)
	{
		consw=true;
	}
}

/*
 * Holds the per-object state that the other parts of the partial p_ctr class read and write. This
 * covers identity and team data, movement targets and markers, animation locks, fog-of-war
 * colliders, skin choices, bar UI references and per-code buff coroutine slots.
 */
using UnityEngine;
using System.Collections;

public partial class p_ctr:Photon.MonoBehaviour
{
	public objectType objectType;
	public resourceType resourceType;
	public string objectIndex=string.Empty;
	public string objectName=string.Empty;
	public string country=string.Empty;
	public teamType team;
	public lineType line;
	public PhotonView view;
	public bool control;
	public Transform tf;
	public Vector3 curtPos=Vector3.zero;
	public Vector3 desPos=Vector3.zero;
	
	public Animator anim;
	public bool animLock;
	public bool rotLock;

	public p_sta p_sta;
	public p_cc p_cc;
	
	public int skillBarIndexTemp=9999;
	public Vector3 buttonDesPos=Vector3.zero;

	public bool[] imsw;
	public Transform[] bulletPosition;
	public Transform[] hitPosition;

	public sSync sSync;

	public GameObject shadowObj;
	public p_ctr target;
	public SkinnedMeshRenderer meshTemp;

	public Rigidbody rigid;
	public int piIndex;

	public CapsuleCollider[] fowColl;
	public bool fowState;
	public bool fowStateTemp;
	public int skinCode;
	public Animator[] objectList;
	public SkinnedMeshRenderer[] meshList;

	public string[] sList;

	public bool moving;
	public float mSpeed;
	public UnityEngine.NavMeshAgent Navi;
	public Transform movePointObj;
	
	public bool joystickPress;
	public float joystickTimer;
	public UIJoystick.direction joystickDirection;
	public UIJoystick.direction joystickDirection2;

	public GameObject barObj;
	public mg_bar mg_bar;
	public Transform barPosition;
	
	public Transform targetPointObj;
	public Transform targetPointObjTemp;
	public ParticleSystem targetPointParticle=new ParticleSystem();

	public Transform targetTemp;

	public CapsuleCollider collTemp;
	
	public string partyCode;
	public string teamCode;

	public Vector3 initPos=Vector3.zero;
	
	public bool stayAnim;

	public m_m_ts collObj;

	public bool dessw;
	public bool uObjsw;
	
	public double bsTime;
	public string bsCode=string.Empty;

	public p_sound cpAudio;
	public int[] cmAudioIndex;//amp,hit

	public GameObject returnObj;

	public float bmStore=2.0f;

	/// <summary>
	/// Start, OnMasterClientSwitched and this initializer set it. Update reads it once to assign
	/// control and then clears it.
	/// </summary>
	public bool consw=true;//변경반영

	public string spell_1=string.Empty;
	public string spell_2=string.Empty;
	/// <summary>
	/// Indexed by buff code. Sendci starts rune buffs at code 200 plus the rune index, so every
	/// code used here must stay below 300.
	/// </summary>
	public IEnumerator[] crt_off_bf=new IEnumerator[300];
	public IEnumerator[] crt_off_dbf=new IEnumerator[300];

	public pmp pmp;//pmp_cp
	public momp momp;//pmp_mo

	public bool outPlayer;

	/// <summary>
	/// Kept so that a repeated call can stop the earlier run before starting a new one.
	/// </summary>
	IEnumerator fowLockCoroutine;
	IEnumerator fowCoroutine;

	int checkCount;

	/// <summary>
	/// A nonzero hideLock makes hideFunc return without change. A nonzero hideLock2 makes fowFunc
	/// force the object visible, and fowLockFunc sets hideLock2 back to 0 after two seconds.
	/// </summary>
	public int hideLock;
	public int hideLock2;
}

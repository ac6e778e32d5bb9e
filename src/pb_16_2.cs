/*
 * Moves a pooled projectile forward and, on the controlling client, either removes it when it
 * touches an "s_10_1" object or damages the first valid enemy player or minion it enters. Enabling
 * starts a 0.55 s timer that returns it to the pool, and disabling clears per-shot fields so the
 * pooled instance can be reused. A hit takes damage from owner and target stats plus skill tables,
 * applies crowd control and may broadcast a passive value.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using enums;
using UnityEngine.UI;

public class pb_16_2 : MonoBehaviour
{
	public int UID;

	public Transform tf;

	public teamType team;

	public p_ctr owner;

	public p_16 owner_p_16;

	/// <summary>
	/// Set on the first hit so only one target is damaged, even if several triggers fire before the
	/// object is pooled.
	/// </summary>
	public bool collcheck;

	/// <summary>
	/// Ensures the removal RPC is sent at most once per shot.
	/// </summary>
	private bool removesw;

	public pb_16_2()
	{
	}

	private void OnTriggerEnter(Collider coll)
	{
		bool isRemoveTag = coll.CompareTag("s_10_1");
		if (isRemoveTag && this.owner != null && this.owner.control)
		{
			bool notRemoved = !this.removesw;
			if (notRemoved)
			{
				this.owner.photonView.RPC("Sendremove_s_2", PhotonTargets.All, new object[]
				{
					this.UID,
					69,
					this.tf.position
				});
				this.removesw = true;
			}
		}
		else if (this.owner.control && this.team != teamType.None)
		{
			bool notHit = !this.collcheck;
			if (notHit)
			{
				bool isUnit = coll.CompareTag("player") || coll.CompareTag("minion");
				if (isUnit)
				{
					p_ctr component = coll.transform.GetComponent<p_ctr>();
					bool isEnemy = component.team != teamType.None && this.team != component.team;
					if (isEnemy)
					{
						// Units of objectType Tw or Nx are never hit.
						bool isHittable = component.objectType != objectType.Tw && component.objectType != objectType.Nx;
						if (isHittable)
						{
							this.collcheck = true;
							this.hitFunc(component);
							this.destroyObj();
						}
					}
				}
			}
		}
	}

	private void OnEnable()
	{
		base.StartCoroutine(this.delay());
	}

	private void OnDisable()
	{
		// Owner must be assigned again after reuse, because destroyObj reads owner.control when
		// the timer ends.
		this.UID = 0;
		this.owner = null;
		this.owner_p_16 = null;
		this.collcheck = false;
		this.removesw = false;
	}

	private void Update()
	{
		// At 13 units per second over 0.55 s the projectile travels about 7.15 units.
		this.tf.Translate(Vector3.forward * 13f * Time.deltaTime);
	}

	private IEnumerator delay()
	{
		yield return new WaitForSeconds(0.55f);
		this.destroyObj();
		yield break;
	}

	public void destroyObj()
	{
		// Only the controlling client tells the others and returns the object to the pool.
		bool control = this.owner.control;
		if (control)
		{
			this.owner.photonView.RPC("Sends_2_off", PhotonTargets.Others, new object[]
			{
				this.UID
			});
			base.StartCoroutine(mg_g.GetInst.poolOff(base.gameObject, 0f, 69));
		}
	}

	private void hitFunc(p_ctr target)
	{
		float penetration = this.owner.p_sta.cur_stat(11);
		float power = this.owner.p_sta.cur_stat(3);
		float defense = target.p_sta.cur_stat(5);
		float reduction = target.p_sta.cur_stat(19);
		float baseDamage = 0f;
		float scaledDamage = 0f;
		float bonusDamage = 0f;
		float ccValue = 0f;
		// A decoded value of 0 gives -1, which skips damage, crowd control and passive entirely.
		int skillIndex = mg_b.GetInst.d_int(this.owner.p_sta.spValue[2]) - 1;
		bool hasSkill = skillIndex >= 0;
		if (hasSkill)
		{
			baseDamage = mg_b.GetInst.d_float(mg_ps.GetInst.ps[16].sList[3].value0[skillIndex]);
			scaledDamage = power * mg_b.GetInst.d_float(mg_ps.GetInst.ps[16].sList[3].value1[skillIndex]);
			ccValue = mg_b.GetInst.d_float(mg_ps.GetInst.ps[16].sList[3].value2[skillIndex]);
			// Example: base 50 and scaled 30, defense 40 and penetration 10 give 100/130 ≈ 0.769,
			// reduction 20 gives 0.8, so damage ≈ 49.2.
			float damage = (baseDamage + scaledDamage + bonusDamage) * (100f / (defense - penetration + 100f)) * ((100f - reduction) * 0.01f);
			target.p_sta.func_Hit(damage, this.owner.view.viewID, 157, reason_type.na, true, 1f);
			float[] param100 = new float[]
			{
				ccValue,
				this.owner.tf.position.x,
				this.owner.tf.position.z
			};
			target.p_cc.ccFunc(8, param100, target, this.owner);
			this.owner_p_16.pFunc();
			bool passiveActive = this.owner_p_16.pState[2];
			if (passiveActive)
			{
				// Level below 6 uses index 0, 6–10 uses 1, 11–15 uses 2, and 16 or more uses 3.
				int passiveIndex = 0;
				int level = this.owner.p_sta.cLvFunc();
				bool isLevel16 = level >= 16;
				if (isLevel16)
				{
					passiveIndex = 3;
				}
				else
				{
					bool isLevel11 = level >= 11;
					if (isLevel11)
					{
						passiveIndex = 2;
					}
					else
					{
						bool isLevel6 = level >= 6;
						if (isLevel6)
						{
							passiveIndex = 1;
						}
					}
				}
				float passiveValue = mg_b.GetInst.d_float(mg_ps.GetInst.ps[16].sList[0].value0[passiveIndex]) + power * mg_b.GetInst.d_float(mg_ps.GetInst.ps[16].sList[0].value1[passiveIndex]);
				this.owner.p_sta.photonView.RPC("Sendpu", PhotonTargets.All, new object[]
				{
					Mathf.Round(passiveValue)
				});
			}
		}
	}
}

/*
 * Gives a battle model lookups for its mount points and controls its death and revive looks. Awake
 * indexes activePairs by mountKey and finds or adds an AgentMaterialController, which the fade and
 * restore calls then use. A revive raises a flag that IsTriggerRevive reports once, and combo
 * counts go out to any subscribed delegates.
 */
using System.Collections.Generic;
using UnityEngine;

public class PlayerModel : MonoBehaviour
{
	public EffectMountPair[] activePairs = new EffectMountPair[0];

	public EffectMountPair[] mountPairs = new EffectMountPair[0];

	public bool isSoundForDamage = true;

	public bool isSoundForDeath = true;

	public GameObject battleUIMountObj;

	public GameObject battleAttackedPoint;

	public GameObject buffMountPoint;

	public GameObject animAgentObj;

	public AudioClip damageClip;

	public AudioClip deathClip;

	public GameObject damageEffect;

	private Dictionary<string, EffectMountPair> mActivePairMap = new Dictionary<string, EffectMountPair>();

	private AgentMaterialController deadAnimation;

	protected SystemDelegate.IntDelegate mComboDelegate;

	protected bool isTriggerRevive;

	protected void Awake()
	{
		for (int i = 0; i < this.activePairs.Length; i++)
		{
			EffectMountPair effectMountPair = this.activePairs[i];
			// A repeated mountKey overwrites the earlier entry, so the last pair with that key
			// wins.
			this.mActivePairMap[effectMountPair.mountKey] = effectMountPair;
		}
		// A child controller is reused when present; otherwise one is added here, so DeadFade and
		// ReviveShow have a controller to call.
		this.deadAnimation = base.GetComponentInChildren<AgentMaterialController>();
		if (this.deadAnimation == null)
		{
			this.deadAnimation = base.gameObject.AddComponent<AgentMaterialController>();
		}
	}

	public GameObject GetActivePair(string mountKey)
	{
		if (!this.mActivePairMap.ContainsKey(mountKey))
		{
			return null;
		}
		return this.mActivePairMap[mountKey].effectMountObj;
	}

	public void CloseAllActiveObj()
	{
		// Only activePairs objects are hidden; mountPairs are left as they are.
		for (int i = 0; i < this.activePairs.Length; i++)
		{
			EffectMountPair effectMountPair = this.activePairs[i];
			effectMountPair.effectMountObj.SetActive(false);
		}
	}

	public GameObject GetMountObj(string effectMountID)
	{
		// The key self maps to the model itself. Other keys are matched by a linear scan that
		// skips empty keys and returns the first match, or null.
		if (effectMountID == "self")
		{
			return base.gameObject;
		}
		for (int i = 0; i < this.mountPairs.Length; i++)
		{
			EffectMountPair effectMountPair = this.mountPairs[i];
			if (!string.IsNullOrEmpty(effectMountPair.mountKey))
			{
				if (effectMountPair.mountKey == effectMountID.ToString())
				{
					return effectMountPair.effectMountObj;
				}
			}
		}
		return null;
	}

	public Vector3 GetAttackPoint()
	{
		// Uses the attacked point's horizontal position but the model's own height.
		Vector3 position = this.battleAttackedPoint.transform.position;
		position.y = base.transform.position.y;
		return position;
	}

	public float GetApDisToAgent()
	{
		return this.battleAttackedPoint.transform.localPosition.z;
	}

	public Vector3 GetShotPoint()
	{
		Vector3 position = base.transform.position;
		position.y = base.transform.position.y;
		return position;
	}

	public AgentMaterialController GetDeadAnimation()
	{
		return this.deadAnimation;
	}

	public void DeadFade(bool rightNow)
	{
		this.deadAnimation.Dead(rightNow);
	}

	public void DeadFade()
	{
		this.deadAnimation.Dead();
	}

	public void ReviveShow()
	{
		this.deadAnimation.Restore();
		// HandleReviveShow restores the look without setting this flag.
		isTriggerRevive = true;
	}

	public void HandleReviveShow()
	{
		this.deadAnimation.Restore();
	}

	public bool IsTriggerRevive(bool isReset=true)
	{
		// Reading clears the flag by default, so each revive is reported once; pass false to check
		// without clearing.
		bool result = this.isTriggerRevive;
		if(isReset)
		{
			isTriggerRevive=false;
		}
		return result;
	}
	public void OnComboAttack(int count)
	{
		if(mComboDelegate != null)
		{
			mComboDelegate(count);
		}
	}
	public void AddComboDelegate(SystemDelegate.IntDelegate comboDelegate)
	{
		// Delegates chain, so each added one runs on every combo; removal needs the same delegate
		// that was added.
		this.mComboDelegate += comboDelegate;
	}
	public void RemoveComboDelegate(SystemDelegate.IntDelegate comboDelegate)
	{
		this.mComboDelegate -= comboDelegate;
	}
}

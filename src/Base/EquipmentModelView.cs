using System.Collections.Generic;
using Game.UI;
using UnityEngine;

namespace Base
{
	/// <summary>
	/// The four equipment slots of one role (hero or eidolon) with a one-key dress button. A slot
	/// opens the equipment panel on its piece; one-key dress fills each empty slot with the best
	/// piece of the bag the hero's level allows, then calls OneKeyDress.
	/// </summary>
	public class EquipmentModelView
	{
		private const string GUI_PATH = "EquipmentModelView";

		public System.Action OneKeyDress;

		private LSharpBehavior mBehavior;
		private GameObject[] mSlots = new GameObject[HeroManager.HERO_EQUIPMENT_COUNT];
		private KnapsackIconView[] mIcons = new KnapsackIconView[HeroManager.HERO_EQUIPMENT_COUNT];
		private int mRoleId;

		public EquipmentModelView(LSharpBehavior behavior)
		{
			mBehavior = behavior;
			for (int i = 0; i < mSlots.Length; i++)
			{
				mSlots[i] = mBehavior.GetCtrl("equip_slot_" + (i + 1));
				UIEventListener.Get(mSlots[i]).onClick = OnClickSlot;
			}
			UIEventListener.Get(mBehavior.GetCtrl("one_key_dress_btn")).onClick = OnClickOneKeyDress;
		}

		public static EquipmentModelView Create(GameObject parent)
		{
			GameObject go = AssetBundleLoad.Instance.CreateGameObject(GUI_PATH);
			NGUIUtility.SetParent(go, parent);
			return BaseBehavior.GetControllerObj<EquipmentModelView>(go);
		}

		/// <summary>
		/// Shows the pieces the role wears, slot by slot (slot i holds category i).
		/// </summary>
		public void Refresh(int roleId)
		{
			mRoleId = roleId;
			Dictionary<int, HeroEquipmentInfo> equips = HeroManager.GetInstance().GetEquipmentInfoById(roleId);
			for (int i = 0; i < mSlots.Length; i++)
			{
				if (mIcons[i] != null)
				{
					Object.Destroy(mIcons[i].gameObject);
					mIcons[i] = null;
				}
				HeroEquipmentInfo info;
				if (equips.TryGetValue(i + 1, out info) && info != null)
				{
					mIcons[i] = KnapsackManager.GetInstance().CreateIconBgView(info.GetEquipmentId(), mSlots[i], true, false);
				}
			}
		}

		private void OnClickSlot(GameObject go)
		{
			int category = System.Array.IndexOf(mSlots, go) + 1;
			HeroEquipmentInfo info;
			HeroManager.GetInstance().GetEquipmentInfoById(mRoleId).TryGetValue(category, out info);
			EquipTrainController.Create(mRoleId, info != null ? info.GetId() : string.Empty);
		}

		/// <summary>
		/// For each empty slot the bag piece of that category with the most stars, among those the
		/// hero's level may wear, is put on through the server.
		/// </summary>
		private void OnClickOneKeyDress(GameObject go)
		{
			Dictionary<int, HeroEquipmentInfo> equips = HeroManager.GetInstance().GetEquipmentInfoById(mRoleId);
			for (int category = 1; category <= HeroManager.HERO_EQUIPMENT_COUNT; category++)
			{
				HeroEquipmentInfo worn;
				if (equips.TryGetValue(category, out worn) && worn != null)
				{
					continue;
				}
				HeroEquipmentInfo best = null;
				foreach (string uid in HeroManager.GetInstance().GetHeroEqeuipmentByCategroy(category))
				{
					HeroEquipmentInfo piece = HeroManager.GetInstance().GetKnapsackEquipById(uid);
					if (HeroManager.GetInstance().IsCanPutOn(piece) && (best == null || piece.GetStar() > best.GetStar()))
					{
						best = piece;
					}
				}
				if (best != null)
				{
					EquipTrainController.PutOn(best, mRoleId, () => Refresh(mRoleId));
				}
			}
			Refresh(mRoleId);
			if (OneKeyDress != null)
			{
				OneKeyDress();
			}
		}
	}
}

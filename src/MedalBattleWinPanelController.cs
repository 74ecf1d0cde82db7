using UnityEngine;

namespace BattleUI
{
	/// <summary>
	/// The end panel of a won medal battle: the hero story's win panel (the rewards got and the
	/// confirm button that leaves the battle) with the medal piece if one dropped.
	/// </summary>
	public class MedalBattleWinPanelController : HeroStoryWinPanelController
	{
		private const string PANEL_NAME = "MedalBattleWinPanel";

		private GameObject mPieceObj;
		private KnapsackIconView mPieceIcon;

		public MedalBattleWinPanelController(LSharpBehavior behavior) : base(behavior)
		{
			mPieceObj = mBehavior.GetCtrl("piece_obj");
			mPieceIcon = mBehavior.GetCtrl("piece_icon").GetComponent<KnapsackIconView>();
		}

		public static new MedalBattleWinPanelController Create()
		{
			GameObject go = AssetBundleLoad.Instance.CreateGameObject(PANEL_NAME);
			return go.GetControllerObj<MedalBattleWinPanelController>();
		}

		/// <summary>
		/// The piece ({"type", "num"}) is null when none dropped.
		/// </summary>
		public void IsGetPiece(JsonValue pieceJson)
		{
			bool hasPiece = pieceJson != null && !pieceJson.IsNull();
			mPieceObj.SetActive(hasPiece);
			if (hasPiece)
			{
				mPieceIcon.Refresh(pieceJson.Get("type").GetInt());
			}
		}
	}
}

using UnityEngine;

namespace Base
{
	/// <summary>
	/// The icon of one creature of a grapple team, cloned from a template under a parent, with a
	/// text under it.
	/// </summary>
	public class GrappleRoundsItemController
	{
		private LSharpBehavior mBehavior;

		public GrappleRoundsItemController(LSharpBehavior behavior)
		{
			mBehavior = behavior;
		}

		/// <summary>
		/// memberJson is the creature's entry of the team's member info: "icon", "runesLevel".
		/// </summary>
		public static GrappleRoundsItemController Create(GameObject parent, GameObject item, JsonValue memberJson, string text)
		{
			GameObject obj = NGUITools.AddChild(parent, item);
			obj.SetActive(true);
			GrappleRoundsItemController ctrl = obj.GetControllerObj<GrappleRoundsItemController>();
			ctrl.mBehavior.GetCtrl("icon_sprite").GetComponent<KnapsackIconView>().Refresh(
				memberJson.Get("icon").GetInt(), memberJson.Get("runesLevel").GetInt(), false);
			ctrl.mBehavior.GetLabel("text_lab").text = text;
			return ctrl;
		}
	}
}

namespace Base
{
	/// <summary>
	/// A numbered line of the privilege list on the VIP detail page.
	/// </summary>
	public class VIPListSubItemController
	{
		private LSharpBehavior mBehavior;
		private UILabel mDescLabel;

		public VIPListSubItemController(LSharpBehavior behavior)
		{
			mBehavior = behavior;
			mDescLabel = mBehavior.GetLabel("vip_list_sub_item_label");
		}

		public void Init(VipItemConfig config, int index)
		{
			mDescLabel.text = index + ". " + config.GetDesc();
		}
	}
}

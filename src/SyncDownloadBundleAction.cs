using UnityEngine;

/// <summary>
/// Downloads the bundles that changed. Bundles are not part of this build
/// (PlatformMetaData.isUseAssetBundle is false: views load from assets/), so the state passes on.
/// </summary>
public class SyncDownloadBundleAction : StateAction
{
	public override void OnEnter()
	{
		LoginManager.GetInstance().UpdateState(LoginState.SyncBundleInitialize);
	}
}

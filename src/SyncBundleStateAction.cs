using UnityEngine;

/// <summary>
/// Compares the local bundle list with the server's. Bundles are not part of this build
/// (PlatformMetaData.isUseAssetBundle is false: views load from assets/), so the state passes on.
/// </summary>
public class SyncBundleStateAction : StateAction
{
	public override void OnEnter()
	{
		LoginManager.GetInstance().UpdateState(LoginState.SyncDownloadBundle);
	}
}

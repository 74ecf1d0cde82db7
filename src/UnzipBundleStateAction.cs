using UnityEngine;

/// <summary>
/// Unpacks the bundles shipped with the client. Bundles are not part of this build
/// (PlatformMetaData.isUseAssetBundle is false: views load from assets/), so the state passes on.
/// </summary>
public class UnzipBundleStateAction : StateAction
{
	public override void OnEnter()
	{
		LoginManager.GetInstance().UpdateState(LoginState.SyncBundle);
	}
}

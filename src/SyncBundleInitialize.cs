using UnityEngine;

/// <summary>
/// Opens the synced bundles. Bundles are not part of this build
/// (PlatformMetaData.isUseAssetBundle is false: views load from assets/), so the state passes on.
/// </summary>
public class SyncBundleInitialize : StateAction
{
	public override void OnEnter()
	{
		LoginManager.GetInstance().UpdateState(LoginState.Login);
	}
}

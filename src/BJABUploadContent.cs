using System;

/// <summary>
/// The asset-bundle upload settings of a build (PlatformMetaData.abUploadContent).
/// </summary>
[Serializable]
public class BJABUploadContent
{
}

/*
 * Draws a full-screen fade overlay in OnGUI. Alpha moves each frame toward 1 or 0 depending on
 * dir, which FadeIn and fadeOut set. The texture comes from "fade_" plus a name, or falls back to
 * a 1x1 black texture.
 */
using UnityEngine;

public class UnitCameraFade : MonoBehaviour {
	private const string CAMERA_FADE_PATH = "CameraFade";
	private const string TEXTURE_EXTENSIION = ".png";
	private const string DEFAULT_TEXTURE = "defaultFadeTexture";
	private const string CAMERA_FADE_PR = "fade_";

	public static UnitCameraFade Create() {
		GameObject mGameObj = AssetBundleLoad.Instance.CreateGameObject(CAMERA_FADE_PATH);
		return mGameObj.GetComponent<UnitCameraFade>();
	}

	Texture mFadeTex;
	private float alpha;
	private float speed = 0.27f;
	private int depth = -1000;
	private int dir = 1; //渐亮、淡色

	public void Init(string textureName) {
		mFadeTex = AssetBundleLoad.Instance.LoadObject<Texture>(CAMERA_FADE_PR + textureName, TEXTURE_EXTENSIION);
		if ( mFadeTex == null) {
			// Used when no fade texture exists for the name given.
			mFadeTex =GetTextureFromColor(Color.black);
		}
	}

	//ON gui 可以直接在此类里面用。
	private void OnGUI(){
		// Only alpha changes; the texture is drawn untinted at that opacity.
		GUI.color = new Color(255,255,255,alpha);
		GUI.DrawTexture (new Rect (0, 0, Screen.width ,Screen.height), mFadeTex);
	}

	void Update(){
		// A full fade takes 0.8 seconds: starting from 0 with dir 1, alpha reaches 0.5 after 0.4
		// seconds and is then held at 1.
		alpha += dir * Time.deltaTime / 0.8f ;
		alpha = Mathf.Clamp01(alpha);
	}
	
	private Texture GetTextureFromColor(Color color)
	{
		Texture2D texture = new Texture2D(1,1);
		texture.SetPixel(0,0,color);
		texture.Apply();
		return texture;
	}
		
	// 渐变到颜色
	public void FadeIn() {
		dir = 1;
	}
	
	// 透明
	public void fadeOut() {
		dir = -1;		
	}
	
	public void DestroyMe() {
		GameObject.Destroy(this.gameObject);
	}
}

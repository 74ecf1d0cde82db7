/*
 * Plays the story intro on a black screen and then starts the guide battle. The constructor hides
 * the caption and the skip button, wires the skip click and calls Init. Init sets LoadGuideBattle
 * as the finish action, pauses the music and starts PlayMovie. PlayMovie picks the voice track by
 * language, fades in the skip button and shows seven localized captions on fixed timings. Both the
 * skip click and the end of PlayMovie go through OnEnd. OnEnd runs only once: it ends the UI root,
 * restores the saved music volume and calls the finish action.
 */
using UnityEngine;
using System.Collections;
using Holoville.HOTween;

/// <summary>
/// The data for the intro: the text, whether it can be skipped, and the action to run when it ends.
/// </summary>
public class GuideStoryInfo {
	public string content = string.Empty;
	public SystemDelegate.VoidDelegate finishDel;
	public bool isCanSkip = true;
}

public class GuideStoryBlackControl {

	public const string GUI_PATH = "GuideStoryBlackPanel";
	
	protected LSharpBehavior mBehavior;
	private UISprite mSkipBtn;
	private UILabel mContentLabel;
	
	private GuideStoryInfo mInfo;

	/// <summary>
	/// Holds the music volume from before the intro. The skip button only becomes active after this
	/// is saved, so OnEnd always restores a captured value.
	/// </summary>
	private float volum;
	private float mShowWordDelay = 0.07f;
	private UIComponent mRoot;
	private bool isClick = false;
	
	public GuideStoryBlackControl(LSharpBehavior behavior) {
		mBehavior = behavior;
		mRoot = mBehavior.GetComponent<UIComponent> ();
		mSkipBtn = mBehavior.GetCtrl("skipBtn").GetComponent<UISprite>();
		mContentLabel = mBehavior.GetLabel("content_Label");
		
		mContentLabel.gameObject.SetActive(false);
		mContentLabel.text = string.Empty;
		
		mSkipBtn.gameObject.SetActive(false);
		// The skip button starts hidden and fully transparent. PlayMovie fades it in later.
		mSkipBtn.alpha = 0;
		UIEventListener.Get(mSkipBtn.gameObject).onClick = OnClickSkip;
		
		Init();
	}
	
	private void Init() {
		mInfo = new GuideStoryInfo { content = LanguageManager.GetInstance().GetText("guide_story_history_content"), isCanSkip = true, finishDel = LoginManager.GetInstance().LoadGuideBattle };
		
		AudioManager.GetInstance().SetMusicPause(true);
		mBehavior.StartCoroutine(PlayMovie());
	}
	
	private IEnumerator PlayMovie() {
		TweenAlpha content_ALpha = mContentLabel.GetComponent<TweenAlpha>();
		
		// Waits one frame before the scene objects are switched on.
		yield return 0;
		
		mContentLabel.gameObject.SetActive(true);
		mBehavior.GetCtrl("Plane").SetActive(true);
		mBehavior.GetCtrl("Directional_light").SetActive(true);
		volum = AudioManager.GetInstance().musicVolumn;

		// Chinese suffixes play only the Chinese voice track. _id, _en and _th play their own
		// voice at volume 0.2, and any other language gets no voice at volume 0.5. Every language
		// except Chinese then switches the background music.
		if (LanguageManager.GetInstance ().GetLanguageSuffix () == "_tw" || LanguageManager.GetInstance ().GetLanguageSuffix () == "_zh") {
			AudioManager.GetInstance ().PlayEidolonMusic ("Audio/story_chapter/cg_audio_zh", false, false);
		} else {
			if (LanguageManager.GetInstance ().GetLanguageSuffix () == "_id") {
				AudioManager.GetInstance ().PlayEidolonMusic ("Audio/story_chapter/cg_audio_id", false, false);
				AudioManager.GetInstance ().musicVolumn = 0.2f;
			}
			else if (LanguageManager.GetInstance ().GetLanguageSuffix () == "_en" || LanguageManager.GetInstance ().GetLanguageSuffix () == "_th") {
				AudioManager.GetInstance ().PlayEidolonMusic ("Audio/story_chapter/cg_audio_en", false, false);
				AudioManager.GetInstance ().musicVolumn = 0.2f;
			} else {
				AudioManager.GetInstance ().musicVolumn = 0.5f;
			}
			AudioManager.GetInstance().ChangeMusic("yuanguyiji");
		}

		mSkipBtn.gameObject.SetActive(true);
		// The skip button fades in over 1.5 s, and then its own TweenAlpha is enabled.
		HOTween.To (mSkipBtn, 1.5f, new TweenParms ().Prop ("alpha", 1).OnComplete (delegate() {
			mSkipBtn.GetComponent<TweenAlpha>().enabled = true;	
		})).Play();

		// Each caption replays the fade, waits 0.2 s, swaps the text and holds it. The seven steps
		// take 5.5 + 5.5 + 5.0 + 6.0 + 8.0 + 3.0 + 0.2 = 33.2 s before OnEnd.
		content_ALpha.PlayForward();
		yield return new WaitForSeconds(0.2f);
		mContentLabel.text = LanguageManager.GetInstance().GetText("VideoDesc_1");
		yield return new WaitForSeconds(5.3f);

		content_ALpha.PlayForward();
		yield return new WaitForSeconds(0.2f);
		mContentLabel.text = LanguageManager.GetInstance().GetText("VideoDesc_2");
		yield return new WaitForSeconds(5.3f);
		
		content_ALpha.PlayForward();
		yield return new WaitForSeconds(0.2f);
		mContentLabel.text = LanguageManager.GetInstance().GetText("VideoDesc_3");
		yield return new WaitForSeconds(4.8f);
		
		content_ALpha.PlayForward();
		yield return new WaitForSeconds(0.2f);
		mContentLabel.text = LanguageManager.GetInstance().GetText("VideoDesc_4");
		yield return new WaitForSeconds(5.8f);
		
		content_ALpha.PlayForward();
		yield return new WaitForSeconds(0.2f);
		mContentLabel.text = LanguageManager.GetInstance().GetText("VideoDesc_5");
		yield return new WaitForSeconds(7.8f);

		content_ALpha.PlayForward();
		yield return new WaitForSeconds(0.2f);
		mContentLabel.text = LanguageManager.GetInstance().GetText("VideoDesc_6");
		yield return new WaitForSeconds(2.8f);

		content_ALpha.PlayForward();
		yield return new WaitForSeconds(0.2f);
		// The last caption is set, and the intro ends right away without a hold.
		mContentLabel.text = LanguageManager.GetInstance().GetText("VideoDesc_7");
		
		OnEnd();
	}
	
	
	void OnClickSkip(GameObject go) {
		OnEnd();
	}
	
	private void OnEnd() {
		// The skip click and the end of the movie can both reach this point. The flag makes the
		// cleanup and finishDel run only once.
		if (isClick) {
			return;
		}
		isClick = true;
		mRoot.End ();
		AudioManager.GetInstance().musicVolumn = volum;
		if (mInfo.finishDel != null) {
			mInfo.finishDel();
		}
	}
}

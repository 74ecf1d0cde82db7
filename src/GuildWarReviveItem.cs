/*
 * Selectable icon for one dead unit in the revive panel. Create clones the prefab and shows the
 * item icon for the id. Each click on the background toggles the selection marker and reports the
 * new state and the id to the callback.
 */
using UnityEngine;
using SystemDelegate;

public class GuildWarReviveItem : MonoBehaviour{
	public UISprite icon;
	
	public GameObject selected;
	
	public GameObject bg;
	
	private int id_;
	
	private bool isSelected;
	
	public BoolIntDelegate callBack_;
	
	public static GuildWarReviveItem Create(GameObject prefab, GameObject parent, int id, BoolIntDelegate callback){
		GameObject go = NGUITools.AddChild(parent, prefab);
		go.SetActive(true);
		GuildWarReviveItem item = go.GetComponent<GuildWarReviveItem>();
		item.Init(id, callback);
		return item;
	}
	
	private void Init(int id, BoolIntDelegate callback){
		id_ = id;
		callBack_ = callback;
		UIEventListener.Get(bg).onClick = this.OnSelect;
		KnapsackIconView icon = this.icon.transform.parent.gameObject.GetComponent<KnapsackIconView>();
		icon.Refresh(id, false);
		icon.CallMethod("RefreshGrayIconBg", true);
	}
	
	public void OnSelect(GameObject go){
		// Each click flips the state, so a second click deselects.
		isSelected = !isSelected;
		selected.SetActive(isSelected);
		if (callBack_ != null){
			callBack_.Invoke(isSelected, id_);
		}
	}
	
	public int GetId(){
		return id_;
	}
}

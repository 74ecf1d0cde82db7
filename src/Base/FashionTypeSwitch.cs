/*
 * One fashion type tab. Create clones the template under a parent and activates it. Refresh stores
 * the type and click callback and sets both labels and the object name from the type. A click
 * shows the check mark and then invokes the callback with the stored type.
 */
using SystemDelegate;
using UnityEngine;
using EventNotificationCenterNamespace; 

namespace Base{ public class FashionTypeSwitch : MonoBehaviour
{
    public UILabel mTypeName;
	public UILabel mTypeNameSign;
    public GameObject mCheckSign;
    public GameObject TipIcon;
    private IntDelegate mClickDel;
    private int mType;

    public void Awake()
    {
        ListenerEvent();
    }
    
    
    
    private void InitModel()
    {
    }
    
    private void ListenerEvent()
    {
        UIEventListener.Get(gameObject).onClick = OnSwitch;
    }

    public static FashionTypeSwitch Create(GameObject obj,GameObject parent){
        GameObject prefab = NGUITools.AddChild(parent,obj);
        prefab.SetActive(true);
        return prefab.GetComponent<FashionTypeSwitch>();
    }

    public void Refresh(int type,IntDelegate clickDel){
        mType = type;
        mClickDel = clickDel;

        // Both labels read the same language key, so they always show the same text; type 3 reads
        // fashion_type_name_3.
        mTypeName.text = LanguageManager.GetInstance().GetText("fashion_type_name_" + mType);
		mTypeNameSign.text = LanguageManager.GetInstance().GetText("fashion_type_name_" + mType);
        gameObject.name = "fashion_type_item_" + mType;
    }

    private void OnSwitch(GameObject go){
        // The mark is shown here; the panel callback then hides the marks of the other tabs.
        mCheckSign.SetActive (true);
        if (mClickDel != null) {
            mClickDel(mType);
        }
    }

    public void HideCheckSign(){
        mCheckSign.SetActive (false);
    }

    public void SetTip(bool isTip){
        TipIcon.SetActive (isTip);
    }
}} 

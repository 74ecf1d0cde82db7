/*
 * Handles the build controls of the bottom area. Awake hooks five NGUI buttons to handlers, and
 * the public setters let other code show or hide each control's object. The add button creates the
 * build-selection panel and swaps the add control for the cancel-selection control;
 * cancel-selection destroys that panel and swaps them back.
 */
using UnityEngine;

public class BottomPlaneController : MonoBehaviour {

    public GameObject preSelBulidPanel;
    public GameObject preDragBulid;
    public GameObject preEnsureBulid;
    public GameObject preCancelBulid;
    public GameObject preAddBulid;
    public GameObject preCancelSel;

    public UIButton toDragBtn;
    public UIButton ensureBulidBtn;
    public UIButton cancelBulidBtn;
    public UIButton addBulidBtn;
    public UIButton cancelSelBtn;

    /// <summary>
    /// Keeps the panel made by the add handler so the cancel-selection handler can destroy it.
    /// </summary>
    private GameObject SelBulidPanel;

    void Awake()
    {
        // EventDelegate.Add appends to each button's onClick list, so handlers already set in the
        // inspector still run.
        EventDelegate.Add(toDragBtn.onClick, new EventDelegate.Callback(OnClickToDragBtnHandler));
        EventDelegate.Add(ensureBulidBtn.onClick, new EventDelegate.Callback(OnClickEnsureBulidBtnHandler));
        EventDelegate.Add(cancelBulidBtn.onClick, new EventDelegate.Callback(OnClickCancelBulidBtnHandler));
        EventDelegate.Add(addBulidBtn.onClick, new EventDelegate.Callback(OnClickAddBulidBtnHandler));
        EventDelegate.Add(cancelSelBtn.onClick, new EventDelegate.Callback(OnClickCancelSelBtnHandler));
	}

	void Start () {
	    
	}
	
	void Update () {
	    
	}

    public void SetPreDragBulidActive(bool isActive)
    {
        preDragBulid.SetActive(isActive);
    }

    public void SetPreEnsureBulidActive(bool isActive)
    {
        preEnsureBulid.SetActive(isActive);
    }

    public void SetPreCancelBulidActive(bool isActive)
    {
        preCancelBulid.SetActive(isActive);
    }

    public void SetPreAddBulidActive(bool isActive)
    {
        preAddBulid.SetActive(isActive);
    }

    public void SetPreCancelSelActive(bool isActive)
    {
        preCancelSel.SetActive(isActive);
    }

    private void OnClickCancelSelBtnHandler()
    {
        Destroy(SelBulidPanel);
        SetPreAddBulidActive(true);
        SetPreCancelSelActive(false);
    }

    private void OnClickAddBulidBtnHandler()
    {
        SelBulidPanel = UIComponent.Create(preSelBulidPanel).gameObject;
        SetPreCancelSelActive(true);
        SetPreAddBulidActive(false);
    }

    private void OnClickCancelBulidBtnHandler()
    {
        
    }

    private void OnClickEnsureBulidBtnHandler()
    {
        
    }

    private void OnClickToDragBtnHandler()
    {
    }

}

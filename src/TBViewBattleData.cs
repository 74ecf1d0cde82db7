/*
 * Holds the battle scene's anchors, templates and layout settings, and turns an agent's side and
 * grid position into a placed view object. The side shown on screen is the agent's attack flag XOR
 * the context's revert flag, so with reversal on, an attacker is built from the defending template
 * on the defending anchors. CreateAgent picks an anchor through GetRowAnchor or the artifact
 * point, clones the template under it and positions the clone with GetViewAgentPos. Awake sets the
 * static instance, and DestroyInstance clears it.
 */
using System;
using UnityEngine;

public class TBViewBattleData : MonoBehaviour 
{
    /// <summary>
    /// The most recent Awake wins; GetInstance returns null before any Awake and after
    /// DestroyInstance.
    /// </summary>
    static TBViewBattleData instance_ = null;

    public bool isSameHeightBar;

    public bool isIsUILayer = true;

    public const string uiObjectStr = "ui_object";

    public const string modelObjectStr = "model_object";
    
    public GameObject preAgent; 

    public GameObject preDefendAgent;

    //攻击方站位点
    public GameObject attackAnchor;

    //防守方站位点
    public GameObject defendAnchor;

    public GameObject attackArtifactPoint;

    public GameObject defendArtifactPoint;

    //攻击方前排
    public GameObject attackFrontAnchor;

    //攻击方后排
    public GameObject attackBehandAnchor;

    //防守方前排
    public GameObject defendFrontAnchor;

    //防守方后排
    public GameObject defendBehandAnchor;

    public GameObject battleField;
    //坐标偏离
    public Vector2 offset = new Vector2(1.5f, 2.0f);

    //基础单位大小
    public Vector2 baseUnitSize;

    /// <summary>
    /// Despite its name, this value becomes the y component of every agent position.
    /// </summary>
    public float agentZ;

    public float closeDisToAttack = 1.5f;

    /// <summary>
    /// Objects destroyed by StopBattle.
    /// </summary>
    public GameObject[] unloadingObj = new GameObject[0];

    public TBDPlayerModel playerModel;

	void Awake()
	{
		instance_ = this;
	    // The templates are hidden so only their clones appear. Clones of an inactive template
	    // start inactive, which is why CreateAgent activates each new view.
	    preAgent.SetActive(false);
	    preDefendAgent.SetActive(false);
	}

    public static TBViewBattleData GetInstance()
    {
        return instance_;
    }

    public static void DestroyInstance()
    {
        instance_ = null;
    }

    public void StopBattle()
    {
        foreach (GameObject g in unloadingObj)
        {
            // Unity defers Destroy until the end of the frame, and the array itself is left
            // unchanged.
            UnityEngine.Object.Destroy(g);
        }          
    }

    public GameObject CreateAgent(AgentProxy agentProxy)
    {
        // With IsAttack true and IsRevert true this is false, so the attacker is built from
        // preDefendAgent on the defending anchors.
        bool isRealAttack = agentProxy.IsAttack() ^ TBBattleContext.GetInstance().IsRevert();
        GameObject modelObj = isRealAttack ? this.preAgent : this.preDefendAgent;
        Quaternion viewAgentRotation = modelObj.transform.rotation;
        GameObject anchorObj = null;
        GameObject frontAnchoObj = null;
        GameObject behandAnchorObj = null;
        int position = agentProxy.GetAgentPosIndex();
        //实际属性
        if (isRealAttack)
        {
            if (agentProxy.IsArtifact)
            {
                anchorObj = attackArtifactPoint;
            }
            else
            {
                anchorObj = attackAnchor;
            }
            frontAnchoObj = attackFrontAnchor;
            behandAnchorObj = attackBehandAnchor;
        }
        else
        {
            if (agentProxy.IsArtifact)
            {
                anchorObj = defendArtifactPoint;
            }
            else
            {
                anchorObj = defendAnchor;
            }
            frontAnchoObj = defendFrontAnchor;
            behandAnchorObj = defendBehandAnchor;
        }

        GameObject anchor;

        if (agentProxy.IsArtifact)
        {
            anchor = anchorObj;
            NGUIUtility.ClearChildren(anchor);
        }
        else
        {
            //选择站位点
            anchor = GetRowAnchor(anchorObj, frontAnchoObj, behandAnchorObj, position);
        }

        //实例化角色view
        GameObject viewAgentObj = NGUITools.AddChild(anchor, modelObj);

        //为角色view设置位置
        viewAgentObj.transform.localPosition = GetViewAgentPos(agentProxy);

        //让NGUIupdate刷新layer
        viewAgentObj.SetActive(true);

        //返回view
        return viewAgentObj;
    }

    /// <summary>
    /// Creates a new GameObject on every call at the side's anchor, 3 units further along z for the
    /// back row: plus on the attacking side and minus on the defending side. With the attacking
    /// anchor at z 10, the back row gives z 13; nothing here destroys the new object.
    /// </summary>
    public GameObject GetTeamAnchorPosition(bool isAttack, bool isFront)
    {
        bool isRealAttack = isAttack ^ TBBattleContext.GetInstance().IsRevert();
        GameObject anchorObj = isRealAttack ? this.attackAnchor : this.defendAnchor;
        
        if (isRealAttack)
        {
            Vector3 offset = isFront ? new Vector3(0f, 0f, 0f) : new Vector3(0f, 0f, 3f);
            GameObject anchorP = new GameObject();
            anchorP.transform.position = anchorObj.transform.position + offset;
            return anchorP;
        }
        else
        {
            Vector3 offset = isFront ? new Vector3(0f, 0f, 0f) : new Vector3(0f, 0f, -3f);
            GameObject anchorP = new GameObject();
            anchorP.transform.position = anchorObj.transform.position + offset;
            return anchorP;
        }
    }

    public GameObject GetTeamAnchor(bool isAttack)
    {
        bool isRealAttack = isAttack ^ TBBattleContext.GetInstance().IsRevert();
        return isRealAttack ? this.attackAnchor : this.defendAnchor;
    }

    public GameObject GetTeamAnchorForEffect(bool isAttack)
    {
        GameObject anchorObj = GetTeamAnchor(isAttack);

        bool isRealAttack = isAttack ^ TBBattleContext.GetInstance().IsRevert();
        // The attacking side gets a dedicated effect mount, and the defending side uses the anchor
        // itself.
        if (isRealAttack)
        {
            // The mount is created once per attacking anchor and found by name on later calls.
            Transform t = anchorObj.transform.Find("mount_effect_team");

            if (t == null)
            {
                GameObject go = new GameObject("mount_effect_team");

                NGUIUtility.SetParentToIdentity(go, anchorObj);

                // 进攻方特殊处理
                go.transform.localEulerAngles = new Vector3(0, 180, 0);

                // Without a front anchor the mount stays at the anchor's origin; otherwise it
                // copies the front anchor's local position.
                if (attackFrontAnchor!=null)
                    go.transform.localPosition = new Vector3(attackFrontAnchor.transform.localPosition.x, attackFrontAnchor.transform.localPosition.y, attackFrontAnchor.transform.localPosition.z);
                return go;
            }
            else
               return t.gameObject;

        }
        else
            return anchorObj;
    }

    public Vector3 GetViewAgentPos(AgentProxy agentProxy)
    {
        float x = 0;
        float space_x = offset.x;
        float space_z = offset.y;

        float z = 0;

        Vector2i agentPos = agentProxy.GetAgentPos();

        // With grid (1, 2), baseUnitSize (2, 3) and offset (1.5, 2), x = 2 + 3 = 5 and z = -6 - 2
        // = -8, flipped to 8 on the attacking side, so the two sides mirror each other in local z.
        x = agentPos.x * baseUnitSize.x + agentPos.y * space_x;
        bool isRealAttack = agentProxy.IsAttack() ^ TBBattleContext.GetInstance().IsRevert();
        z = -agentPos.y * baseUnitSize.y  - space_z * agentPos.x;

        if (isRealAttack)
            z = -z;

        return new Vector3(x, agentZ, z);
    }

    public BattleUIObject CreateMountObj(TBDViewAgent viewAgent)
    {
        // The flag chooses which prefab key is loaded and is also passed on to
        // BattleUIObject.Create.
        string key = isIsUILayer ? uiObjectStr : modelObjectStr;
        GameObject prefab = AssetBundleLoad.Instance.LoadObject<GameObject>(key, ".prefab");
        return BattleUIObject.Create(prefab, viewAgent, isIsUILayer);
    }

    /// <summary>
    /// anchor，frontAnchoObj，behandAnchorObj 三个锚点。
    /// 根据position返回放对象的点
    /// </summary>
    public GameObject GetRowAnchor(GameObject anchorObj, GameObject frontAnchoObj, GameObject behandAnchorObj, int position)
    {
        // Positions 0 to 2 are the front row and 3 and up the back row. A missing row anchor falls
        // back to anchorObj, so position 4 with no back anchor uses the main anchor.
        if (behandAnchorObj != null && position >= 3)
        {
            return behandAnchorObj;
        }
        if (frontAnchoObj != null && position < 3)
        {
            return frontAnchoObj;
        }
        return anchorObj;
    }

}

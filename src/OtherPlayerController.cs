/*
 * Drives another player's avatar on the world map on top of the shared movement in
 * PlayerLocalCtrl. Init stores the model id, and RefreshModel builds or clears the hero model
 * depending on the fake-hide and dontInitOtherPlayer flags. RefreshInfo updates the follower, the
 * equipment list and the head tip, from server JSON or from already parsed data. When randomMove
 * is set, UpdateOperate walks the avatar to a random NPC at random intervals.
 */
using UnityEngine;
using System.Collections.Generic;
using Elvevex;

public class OtherPlayerController : PlayerLocalCtrl
{
    /// <summary>
    /// Holds the equipment ids last applied; CheckEquipChanged compares each new list against it.
    /// </summary>
    private List<int> _equipList = new List<int>();
    //自动移动
    public bool randomMove;
    public GameObject mount;
    public GameObject model;
    public FriendInfo friendInfo;
    private float currentSpaceTime;
    private float timeCount;
    public HeroModel heroModel;
    private int mModelId;
    private bool isCreateModel = false;

    public void Init(int modelId)
    {
        mModelId = modelId;
    }

    void Start()
    {
        
    }

    protected override void UpdateOperate()
    {
        // Random walking pauses while the world map camera is disabled.
        if (!randomMove || (WorldMapManager.Instance != null && !WorldMapManager.Instance.mainCamera.enabled))
            return;

        // Both counters at zero mean a new wait must be drawn from the configured range. Counting
        // starts on the frame after the draw.
        if (currentSpaceTime == 0 && timeCount == 0)
        {
            currentSpaceTime = UnityEngine.Random.Range(GlobalConfig.GetInstance().mainSceneOtherPlayerRandomMoveSpaceTime[0], GlobalConfig.GetInstance().mainSceneOtherPlayerRandomMoveSpaceTime[1]);
        }
        else
        {
            timeCount += Time.deltaTime;
            if (timeCount > currentSpaceTime)
            {
                currentSpaceTime = 0;
                timeCount = 0;
                // Random.Range with ints excludes the upper bound, so the target index is 1 to 8.
                WorldMapManager.Instance.MovePlayerToTargetNpcPos(UnityEngine.Random.Range(1, 9), this);
            }
        }
    }

    public void RefreshModel()
    {
        if (WorldMapManager.Instance.isFakeHide)
        {
            // While fake-hide is on, a built model is cleared only when other players must not be
            // initialized. isCreateModel goes false so a later call can rebuild it.
            if (isCreateModel && WorldMapManager.dontInitOtherPlayer)
            {
                BJUtility.ClearChild(model);
                isCreateModel = false;
            }
            else if (!isCreateModel && !WorldMapManager.dontInitOtherPlayer)
            {
                // Leaves the model unbuilt and unflagged, so it is built once fake-hide ends.
                isCreateModel = false;
            }

        }
        else
        {
            if (!isCreateModel && !WorldMapManager.dontInitOtherPlayer)
            {
                // The hero is built once under model, tilted 60 degrees on x and lifted one unit,
                // with its material controller and player model scripts removed. The head tip is
                // created in the same step.
                HeroModel hero = CharactorFactory.GetInstance().LoadHero(mModelId, null, model);
                GameObject hero_tran = hero.gameObject;
                hero_tran.name = "again";
                hero_tran.transform.localScale = new Vector3(1.1f, 1.1f, 1.1f);
                hero_tran.transform.localRotation = Quaternion.Euler(60, 0, 0);
                hero_tran.transform.localPosition = new Vector3(0, 1f, 0);
                heroModel = hero;
                Destroy(hero_tran.GetComponent<AgentMaterialController>());
                Destroy(hero_tran.GetComponent<PlayerModel>());

                SetHeadTip(PlayerHeadTip.Create(this.gameObject).gameObject);
                isCreateModel = true;
            }
        }
    }
    public void RefreshInfo(JsonValue infoJ, int followerId, bool isFriend, int titleType)
    {
        FriendInfo info = new FriendInfo(infoJ);
        List<int> equipList = new List<int>();
        // equipmentIds must be a JSON array of ints.
        JsonValue equipJ = infoJ.Get("equipmentIds");
        info.isFriend = isFriend;
        info.SetTitleType(titleType);
        for (int i = 0; i < equipJ.GetLength(); i++)
        {
            equipList.Add(equipJ.Get(i).GetInt());
        }
        RefreshInfo(equipList, followerId, info);
    }

    public void RefreshInfo(List<int> equipList, int followerId, FriendInfo newInfo) {
        //隐藏开启且未创建模型时，默认隐藏follower
        if (WorldMapManager.Instance.isFakeHide && !isCreateModel) {
            RefreshFollower(0);
        } else {
            RefreshFollower(followerId);
        }

        //刷新装备变化
        if (CheckEquipChanged(equipList) && heroModel != null) {
            _equipList = equipList;
        }

        //刷新头顶名字
        friendInfo = newInfo;
        if (headTip_ != null) {
            headTip_.GetComponent<PlayerHeadTip>().Refresh(
                friendInfo.heroId,
                friendInfo.nickName,
                friendInfo.mGuildName,
                friendInfo.mGuildDuty,
                friendInfo.mVipLevel,
                friendInfo.honorId,
                false,
                friendInfo.GetTitleType(),
                friendInfo.GetCoulpeName()
            );
        }
    }
    //检查装备变化
    public bool CheckEquipChanged(List<int> equipList) {
        // Order is ignored and repeats are not counted. [1, 2, 2] against a stored [1, 1, 2]
        // reports no change, because the sizes match and each id is present.
        if (_equipList.Count != equipList.Count) {
            return true;
        }

        foreach (int id in equipList) {
            if (!_equipList.Contains(id)) {
                return true;
            }
        }
        return false;
    }

}

using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The world (interlude) map. The other-player settings are static, so the session can load and save
/// them before the map exists.
/// </summary>
public class WorldMapManager : MonoBehaviour
{
    public static bool dontInitOtherPlayer;
    public static int otherPlayerLimit;

    private const string VIEW_PATH = "WorldMap";
    private const string NPC_CONFIG = "GameConfigNpc";
    // Command code chosen here; the first commit names no code for it.
    private const short CMD_OTHER_PLAYER_INFO = 23030;

    public static WorldMapManager Instance { get; private set; }

    public Camera mainCamera;
    public Camera mCamera;
    // Map positions are local to bgParent; characters are placed under characterParent.
    public Transform bgParent;
    public Transform characterParent;
    public GameObject npcParent;
    public GameObject otherPlayerParent;
    public GameObject preOtherPlayer;
    public GameObject preShadow;
    public Shader normalShader;
    public Shader alphaShader;
    // A spare agent used to find the nearest walkable edge for a target off the mesh.
    public UnityEngine.AI.NavMeshAgent temp;
    public bool isFakeHide = false;
    public bool isCameraMoving = false;

    private Dictionary<int, NpcController> npcs_ = new Dictionary<int, NpcController>();
    private List<OtherPlayerController> otherPlayers_ = new List<OtherPlayerController>();
    private float activeOffset_ = float.MaxValue;

    /// <summary>
    /// Builds the world map from its view once; later calls keep the existing one.
    /// </summary>
    public static void CreateWorldMapManager()
    {
        if (Instance != null)
            return;
        GameObject go = AssetBundleLoad.Instance.CreateGameObject(VIEW_PATH);
        if (go != null && go.GetComponent<WorldMapManager>() == null)
            go.AddComponent<WorldMapManager>();
    }

    /// <summary>
    /// Removes the world map, if one exists (the main screen does so when it goes).
    /// </summary>
    public static void DestroyInterlude()
    {
        if (Instance != null)
            Destroy(Instance.gameObject);
    }

    void Awake()
    {
        Instance = this;
        EventNotificationCenter.GetInstance().AddListener<NpcInfo>(SceneEvent.CHAT_WITH_NPC, OnChatWithNpc);
        EventNotificationCenter.GetInstance().AddListener(SceneEvent.START_NEW_SCENE2, OnStartNewScene);
    }

    void OnDestroy()
    {
        EventNotificationCenter.GetInstance().RemoveListener<NpcInfo>(SceneEvent.CHAT_WITH_NPC, OnChatWithNpc);
        EventNotificationCenter.GetInstance().RemoveListener(SceneEvent.START_NEW_SCENE2, OnStartNewScene);
        if (Instance == this)
            Instance = null;
    }

    void Start()
    {
        JsonValue config = BJUtility.LoadJsonConfig(NPC_CONFIG).Get("root");
        for (int i = 0; i < config.GetLength(); i++)
        {
            NpcInfo info = new NpcInfo();
            info.Init(config.Get(i));
            if (info.IsShow())
                npcs_[info.id] = NpcController.Create(info, npcParent);
        }
        if (!dontInitOtherPlayer)
            _RequestOtherPlayerInfo(false);
    }

    /// <summary>
    /// Other players farther than the active range from the camera on the ground are hidden.
    /// </summary>
    void Update()
    {
        if (mainCamera == null)
            return;
        Vector3 center = mainCamera.transform.position;
        foreach (OtherPlayerController player in otherPlayers_)
        {
            Vector3 pos = player.transform.parent.position;
            float dx = pos.x - center.x;
            float dz = pos.z - center.z;
            player.transform.parent.gameObject.SetActive(dx * dx + dz * dz <= activeOffset_ * activeOffset_);
        }
    }

    public void SetActiveOffset(float range)
    {
        activeOffset_ = range;
    }

    public Vector3 ExchangeMapPosToCharacterPos(Vector2 mapPos)
    {
        return characterParent.InverseTransformPoint(bgParent.TransformPoint(mapPos));
    }

    /// <summary>
    /// Items get a half-size shadow.
    /// </summary>
    public void AddShadowForModel(GameObject model, bool isModel)
    {
        if (preShadow == null)
            return;
        GameObject shadow = NGUITools.AddChild(model, preShadow);
        shadow.transform.localScale = isModel ? Vector3.one : Vector3.one * 0.5f;
    }

    /// <summary>
    /// Sends the player to stand in front of the character with the id, to chat with it there when
    /// isChat; unknown ids are ignored.
    /// </summary>
    public void MovePlayerToTargetNpcPos(int npcId, PlayerLocalCtrl player, bool isChat = false)
    {
        NpcController npc;
        if (!npcs_.TryGetValue(npcId, out npc))
            return;
        Vector3 pos = npc.npcInfo_.GetNpcWorldPos();
        player.MovePlayerToTargetPos(new Vector3(pos.x, 0, pos.z * 2) + npc.npcInfo_.GetNpcPosOffset(), isChat ? npc.gameObject : null);
    }

    /// <summary>
    /// The map's camera, and with it the taps and the other players' walks, runs in the main scene
    /// only.
    /// </summary>
    private void OnStartNewScene()
    {
        mainCamera.enabled = HTSceneManager.GetInstance().IsScene("MainScene");
    }

    /// <summary>
    /// A chat opens the character's function, its jumpId being a navigation id.
    /// </summary>
    private void OnChatWithNpc(NpcInfo info)
    {
        if (info.jumpId != -1)
            EventNotificationCenter.GetInstance().Broadcast<int>("NavigationDataEvent", info.jumpId);
    }

    /// <summary>
    /// A follower model on its own agent beside the owner's, replacing the owner's old follower.
    /// </summary>
    public void CreateFollower(int followerId, PlayerLocalCtrl owner, float scale)
    {
        if (owner.follower != null)
            Destroy(owner.follower.transform.parent.gameObject);

        Transform ownerAgent = owner.transform.parent;
        GameObject agentObj = new GameObject("follower_" + followerId);
        NGUIUtility.SetParentToIdentity(agentObj, ownerAgent.parent.gameObject);
        agentObj.AddComponent<UnityEngine.AI.NavMeshAgent>();
        agentObj.transform.localPosition = owner.GetFollowerMapPos();

        HeroModel hero = CharactorFactory.GetInstance().LoadHero(followerId, null, agentObj);
        hero.transform.localScale = Vector3.one * scale;
        Elvevex.FollowerController follower = hero.gameObject.AddComponent<Elvevex.FollowerController>();
        follower.followTarget = owner;
        owner.follower = follower;
    }

    public void CreateFollower(int followerId, InterludeCharacterController owner, float scale)
    {
        if (owner.follower != null)
            Destroy(owner.follower.gameObject);

        HeroModel hero = CharactorFactory.GetInstance().LoadHero(followerId, null, owner.transform.parent.gameObject);
        hero.transform.localScale = Vector3.one * scale;
        InterludeFollowerController follower = hero.gameObject.AddComponent<InterludeFollowerController>();
        follower.mapPos = owner.GetFollowerMapPos();
        follower.followTarget = owner;
    }

    public void ClearAllOtherPlayer()
    {
        foreach (OtherPlayerController player in otherPlayers_)
        {
            if (player.follower != null)
                Destroy(player.follower.transform.parent.gameObject);
            Destroy(player.transform.parent.gameObject);
        }
        otherPlayers_.Clear();
    }

    /// <summary>
    /// Asks the server for the players to show; with isForce the ones shown are replaced.
    /// </summary>
    public void _RequestOtherPlayerInfo(bool isForce)
    {
        if (!isForce && otherPlayers_.Count > 0)
            return;
        SocketNetCommand cmd = new SocketNetCommand(CMD_OTHER_PLAYER_INFO, OnOtherPlayerInfo);
        cmd.SetIsBlock(false);
        cmd.AddField("count", otherPlayerLimit);
        SocketManager.GetInstance().Send(cmd);
    }

    /// <summary>
    /// "players" holds each player's info with its "modelId", "followerId", "isFriend" and
    /// "titleType"; at most otherPlayerLimit are shown.
    /// </summary>
    private void OnOtherPlayerInfo(JsonValue json)
    {
        ClearAllOtherPlayer();
        if (dontInitOtherPlayer || preOtherPlayer == null)
            return;

        JsonValue players = json.Get("players");
        for (int i = 0; i < players.GetLength() && i < otherPlayerLimit; i++)
        {
            JsonValue p = players.Get(i);
            GameObject agentObj = new GameObject("other_player_" + i);
            NGUIUtility.SetParentToIdentity(agentObj, otherPlayerParent);
            agentObj.AddComponent<UnityEngine.AI.NavMeshAgent>();
            OtherPlayerController player = NGUITools.AddChild(agentObj, preOtherPlayer).GetComponent<OtherPlayerController>();
            player.Init(p.Get("modelId").GetInt());
            player.RefreshModel();
            player.RefreshInfo(p, p.Get("followerId").GetInt(), p.Get("isFriend").GetBoolean(), p.Get("titleType").GetInt());
            otherPlayers_.Add(player);
        }
    }
}

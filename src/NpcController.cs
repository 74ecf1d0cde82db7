/*
 * Spawns world-map NPCs from a shared prefab and handles the moment a player reaches one. Create
 * builds a regular NPC with a character model, a localized name and an optional function label.
 * CreateFestivalItem builds the same shell but hangs a firecracker object on it and blanks both
 * labels. Both paths place the object at the NPC's map point with z doubled. OnChat is the single
 * entry for interaction: festival items ask their firecracker for a reward, and other NPCs
 * broadcast chat_with_npc with their NpcInfo.
 */
using UnityEngine;
using Elvevex;

public class NpcController : MonoBehaviour {
    private const string NPC_PATH = "Res/precached/3dmodel/character/npc";
    private const string MODEL_PATH = "Res/precached/3dmodel/character/player";
    public UILabel npcName;
    public UILabel function;
    public NpcInfo npcInfo_;
    private const string FESTIVAL_ITEM = "Res/WorldMap/Firecracker";
    private FirecrackerController firecracker;

    private bool isFestivalItem;

    /// <summary>
    /// The object is named by the NPC id and gets identity local rotation and unit scale under
    /// npcTrans before Init runs.
    /// </summary>
    public static NpcController Create(NpcInfo info, GameObject npcTrans) {
        GameObject trans = (GameObject)Instantiate(Resources.Load(NPC_PATH));
        trans.name = info.id.ToString();
		NGUIUtility.SetParent(trans, npcTrans);

        trans.transform.localRotation = Quaternion.Euler(0, 0, 0);
        trans.transform.localScale = Vector3.one;

        NpcController controller = trans.GetComponent<NpcController>();
        controller.Init(info);

        return controller;
    }

    public static NpcController CreateFestivalItem(NpcInfo info, GameObject npcTrans) {
        GameObject trans = (GameObject)Instantiate(Resources.Load(NPC_PATH));
        trans.name = info.id.ToString();
        NGUIUtility.SetParent(trans, npcTrans);

        trans.transform.localRotation = Quaternion.Euler(0, 0, 0);
        trans.transform.localScale = Vector3.one;

        NpcController controller = trans.GetComponent<NpcController>();
        controller.InitFestivalItem(info);

        return controller;
    }

    void InitFestivalItem(NpcInfo info) {
        this.npcInfo_ = info;

        this.isFestivalItem = true;

        // The firecracker copies the name label's local rotation so it faces the same way as the
        // labels. Its shadow is added with false, where regular models pass true.
        GameObject festivalItem = (GameObject)Instantiate(Resources.Load(FESTIVAL_ITEM));
        NGUIUtility.SetParent(festivalItem, this.gameObject);
        festivalItem.transform.localRotation = npcName.transform.localRotation;
        this.firecracker = festivalItem.GetComponent<FirecrackerController>();

        // Map coordinates are stretched on z: npcPos (3, 4) is placed at world (3, 0, 8).
        Vector3 pos = new Vector3(this.npcInfo_.npcPos.x, 0, this.npcInfo_.npcPos.y * 2);
        WorldMapManager.Instance.AddShadowForModel(festivalItem, false);

        this.transform.position = pos;
        this.npcName.text = string.Empty;
        this.function.gameObject.SetActive(false);
    }

    void Init(NpcInfo info) {
        npcInfo_ = info;

        // The model path is the player model folder plus the numeric id, so id 70001 loads
        // Res/precached/3dmodel/character/player70001.
        string modelPath = MODEL_PATH + npcInfo_.modelId;
        GameObject model = (GameObject)Instantiate(Resources.Load(modelPath));
        NGUIUtility.SetParent(model, this.gameObject);
        // Models with a legacy Animation loop the leisure clip back and forth; others keep their
        // default animation.
        if (model.GetComponent<Animation>() != null) {
            model.GetComponent<Animation>().wrapMode = WrapMode.PingPong;
            model.GetComponent<Animation>().Play("leisure");
        }
        model.transform.localPosition = Vector3.zero;
        model.transform.localRotation = Quaternion.Euler(0, npcInfo_.rotation, 0);

        Vector3 pos = new Vector3(npcInfo_.npcPos.x, 0, npcInfo_.npcPos.y * 2);
        // Models with an id above 70000 lose their material controller, player model script and
        // box collider.
        if (info.modelId > 70000) {
            Destroy(model.GetComponent<AgentMaterialController>());
            Destroy(model.GetComponent<PlayerModel>());
            Destroy(model.GetComponent<BoxCollider>());
        }
        WorldMapManager.Instance.AddShadowForModel(model, true);

        this.transform.position = pos;
        this.npcName.text = LanguageManager.GetInstance().GetText(npcInfo_.modelName);
        // A jumpId of -1 hides the function label; any other value shows the localized function
        // name.
        if (npcInfo_.jumpId == -1) {
            this.function.gameObject.SetActive(false);
        } else {
            function.text = LanguageManager.GetInstance().GetText(npcInfo_.funcName);
        }
    }

    public void OnChat() {
        // A festival item without a firecracker component does nothing here.
        if (isFestivalItem){
            if (this.firecracker){
                this.firecracker.RequestReward();
            }
        }else
        EventNotificationCenter.GetInstance().Broadcast<NpcInfo>("chat_with_npc", npcInfo_);
    }
}

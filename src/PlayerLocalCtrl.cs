/*
 * Moves a character across the world map with a NavMeshAgent and keeps its look in step. The
 * component sits on a child of the agent object. Update runs a small arrival state machine that
 * drives the run and stand animations, then tilts the child toward the camera, fades the renderers
 * while on the ChangeAlpha area, and keeps the head tip facing the view. MovePlayerToTargetPos and
 * PlayerNavigation set destinations, and reaching a remembered NPC triggers its OnChat. Subclasses
 * add behavior through UpdateOperate and are told apart by type checks for followers and the local
 * role.
 */
using UnityEngine;
using UnityEngine.AI;
using System.Collections.Generic;
using Elvevex;

public class PlayerLocalCtrl : MonoBehaviour {

    protected float zR;

    protected Shader normalShader_;
    protected Shader alphaShader_;
    /// <summary>
    /// Renderers and ShaderDic share index order: ShaderDic[i] is the shader renderer i had in
    /// Awake, used to undo the fade.
    /// </summary>
    protected Renderer[] Renderers;
    protected bool isAlphaMat = false;
    protected Vector3 myPos;
    protected Vector3 myRealPos;

    public bool isMoving = false;

    /// <summary>
    /// This is the NavMeshAgent on the parent object, which moves the character; this child only
    /// sets its own tilt and height.
    /// </summary>
    protected NavMeshAgent player;
    private Animator playerAnim;
    /// <summary>
    /// The NPC the current move is heading to; it is cleared once its chat has fired.
    /// </summary>
    protected GameObject Npc;

    public float angleX = 60;

    protected GameObject headTip_;
    
    protected Dictionary<int, Shader> ShaderDic = new Dictionary<int, Shader>();

    /// <summary>
    /// Movement phase: 1 means a destination was just set, 2 means travelling or idle, and 0 means
    /// arrived.
    /// </summary>
    public int nextMovingStat = 2;
    public FollowerController follower;
    private int _followerId = 0;

    public Vector3 InputPoint = Vector3.zero;

    private ParticleSystem[] particles;

    private float distance = 0;

    void Awake() {
        // Requires a parent with a NavMeshAgent and an Animator under it, and an existing
        // WorldMapManager.
        player = this.transform.parent.gameObject.GetComponent<NavMeshAgent>();
        playerAnim = player.GetComponentInChildren<Animator>();
        normalShader_ = WorldMapManager.Instance.normalShader;
        alphaShader_ = WorldMapManager.Instance.alphaShader;
        Renderers = this.GetComponentsInChildren<Renderer>();

        particles = this.gameObject.GetComponentsInChildren<ParticleSystem>();

        int i = 0;
        foreach (Renderer renderer in Renderers)
        {
            // Reading renderer.material creates a per-renderer material instance, so later shader
            // swaps touch only this character.
            ShaderDic[i] = renderer.material.shader;
            i++;
        }
    }

    // Use this for initialization
    void Start () {
	
	}

    protected virtual void UpdateOperate()
    {
    }
	
	// Update is called once per frame
	void Update () {
        if (nextMovingStat == 2 && !player.pathPending)
        {
            // remainingDistance can be 0 before a path is computed, so the check waits until the
            // path is ready.
            distance = player.remainingDistance > 0 ? player.remainingDistance : -player.remainingDistance;
            // Being within 0.1 units of the target counts as arrival.
            if (distance < 0.1f)
            {
                nextMovingStat = 0;
            }
        }

        if (isMoving)
        {
            
            // On arrival the stand trigger fires, movement resets to phase 2, and a remembered NPC
            // is chatted with if the agent is within one unit of its placed spot. That spot is the
            // NPC position with z doubled plus the facing offset, so npcPos (3, 4) at rotation 0
            // gives (3, 0, 8.5).
            if (nextMovingStat == 0)
            {
                if(!playerAnim.GetCurrentAnimatorStateInfo(0).IsName("stand"))
                {
                    playerAnim.SetTrigger("stand");
                    isMoving = false;
                    nextMovingStat = 2;
                    if (Npc != null)
                    {
                        NpcController con = Npc.GetComponent<NpcController>();
                        NpcInfo info = con.npcInfo_;
                        Vector3 worldNpcPos = info.GetNpcWorldPos();
                        if (Vector3.Distance(player.transform.position, new Vector3(worldNpcPos.x, 0, worldNpcPos.z * 2) + info.GetNpcPosOffset()) < 1)
                        {
                            con.OnChat();
                            Npc = null;
                        }
                    }
                }
            }
            else if(nextMovingStat == 1)
            {
                // A new destination during a move first drops isMoving, so the next frame takes
                // the idle branch with phase 1 and restarts the run.
                isMoving = false;
            }
            else
            {   
                // A character object named player70057 uses the normalRun state; every other one
                // uses run.
                if (this.gameObject.name.Equals("player70057"))
                {
                    if (!playerAnim.GetCurrentAnimatorStateInfo(0).IsName("normalRun"))
                    {
                        playerAnim.Play("normalRun");
                    }
                }
                else if (!playerAnim.GetCurrentAnimatorStateInfo(0).IsName("run"))
                {
                    playerAnim.Play("run");
                }
            }
        }
        else
        {
            if (nextMovingStat == 0)
            {
                // Arrival while idle sets isMoving, so the next frame runs the arrival branch.
                isMoving = true;
            }
            else if (nextMovingStat == 1)
            {
                if (this.gameObject.name.Equals("player70057"))
                {
                    if (!playerAnim.GetCurrentAnimatorStateInfo(0).IsName("normalRun"))
                    {
                        playerAnim.Play("normalRun");
                    }
                }
                else if (!playerAnim.GetCurrentAnimatorStateInfo(0).IsName("run"))
                {
                    playerAnim.Play("run");
                }
                isMoving = true;
                nextMovingStat = 2;
            }
            else
            {
                if (!playerAnim.GetCurrentAnimatorStateInfo(0).IsName("stand"))
                {
                    playerAnim.SetTrigger("stand");
                }
            }
        }

        UpdateOperate();

        // The child is tilted angleX degrees about world x, then turned about its up axis by the
        // parent's heading. It therefore leans toward the camera while facing the direction of
        // travel.
        zR = this.transform.parent.rotation.eulerAngles.y;
        this.transform.rotation = Quaternion.AngleAxis(angleX, new UnityEngine.Vector3(1, 0, 0));
        this.transform.rotation = Quaternion.AngleAxis(zR, this.transform.up) * this.transform.rotation;

        myPos = this.transform.localPosition;
        myRealPos = this.transform.parent.localPosition;
        // Height is pinned at one unit above the parent each frame.
        this.transform.localPosition = new Vector3(myPos.x, 1f, myPos.z);

        NavMeshHit hit;
        // Standing within 0.1 of the ChangeAlpha area makes the character half transparent and
        // hides its particles. isAlphaMat makes each swap happen once per entry and once per exit.
        if (NavMesh.SamplePosition(this.transform.parent.position, out hit, 0.1f, (1 << NavMesh.GetAreaFromName("ChangeAlpha"))))
        {
            if (!isAlphaMat)
            {
                if (Renderers == null)
                {
                    Renderers = this.GetComponentsInChildren<Renderer>();
                }
                for (int i = 0; i < Renderers.Length; i++)
                {
                    Renderers[i].material.shader = alphaShader_;
                    Renderers[i].material.SetColor("_Color", new Color(1f, 1f, 1f, 0.5f));

                }
                //改变完alpha之后要隐藏粒子效果
                this.SetParticle(false);
                isAlphaMat = true;
            }
        }
        else
        {
            if (isAlphaMat)
            {
                for (int i = 0; i < Renderers.Length; i++)
                {
                    // Renderers that had no cached shader fall back to the map's normal shader.
                    if (ShaderDic.ContainsKey(i))
                    {
                        Renderers[i].material.shader = ShaderDic[i];
                    }
                    else
                    {
                        Renderers[i].material.shader = normalShader_;
                    }
                }
                this.SetParticle(true);
                isAlphaMat = false;
            }
        }

        if (headTip_ != null)
        {
            // The head tip undoes the parent's heading so it keeps a fixed orientation on screen.
            headTip_.gameObject.transform.localRotation = Quaternion.Euler(-60, -this.transform.parent.localRotation.eulerAngles.y, 0);
        }

    }

    /// <summary>
    /// 刷新follower
    /// </summary>
    /// <param name="followerId"></param>
    public void RefreshFollower(int followerId)
    {
        // Only a change of id has any effect. A nonzero id creates a follower only when the config
        // switch is 1; otherwise the id is not recorded, so a later call tries again.
        if (this._followerId != followerId)
        {
            if (followerId != 0 && GlobalConfig.GetInstance().isOpenMainSceneOtherPlayerFollower == 1)
            {
                WorldMapManager.Instance.CreateFollower(followerId, this, 0.5f);
                this._followerId = followerId;
            }
            else if (followerId == 0)
            {
                Destroy(this.follower.gameObject);
                this._followerId = followerId;
            }
        }
    }

    protected void PlayerNavigation()
    {
        NavMeshHit hit;
        // The target must lie within 0.1 of a Walkable or ChangeAlpha area. Phase 1 then starts
        // the run animation on the next Update.
        if (NavMesh.SamplePosition(InputPoint, out hit, 0.1f, (1 << NavMesh.GetAreaFromName("Walkable"))) ||
            NavMesh.SamplePosition(InputPoint, out hit, 0.1f, (1 << NavMesh.GetAreaFromName("ChangeAlpha"))))
        {
            // A follower that is off the mesh is first moved to its target's position so the agent
            // can find a path.
            if (!this.transform.parent.GetComponent<UnityEngine.AI.NavMeshAgent>().isOnNavMesh && (this is FollowerController))
            {
                this.transform.parent.localPosition = (this as FollowerController).followTarget.transform.parent.localPosition;
            }
            player.SetDestination(InputPoint);
            nextMovingStat = 1;
        }
        else if (this is MyRoleController)
        {
            // For the local role only, an unwalkable target is replaced by the nearest navmesh
            // edge, found by placing WorldMapManager's temp agent there. Other characters ignore
            // such targets.
            WorldMapManager.Instance.temp.transform.localPosition = InputPoint;
            NavMeshHit hit2;
            if (WorldMapManager.Instance.temp.FindClosestEdge(out hit2))
            {
                InputPoint = hit2.position;
                player.SetDestination(InputPoint);
                nextMovingStat = 1;
            }
        }
    }

    public void MovePlayerToTargetPos(Vector3 Pos, GameObject npc = null)
    {
        // Height is dropped so distance is measured on the ground plane.
        Pos = new Vector3(Pos.x, 0, Pos.z);
        if (npc != null) Npc = npc;

        // Targets more than 0.5 away start navigation, and closer ones chat with the NPC at once.
        // A distance of exactly 0.5 does neither.
        if (Vector3.Distance(Pos, this.transform.parent.localPosition) > 0.5f)
        {
            InputPoint = Pos;
            PlayerNavigation();
        }
        else
        {
            if (npc != null)
                if (Vector3.Distance(Pos, this.transform.parent.localPosition) < 0.5f)
                {
                    Npc.GetComponent<NpcController>().OnChat();
                    Npc = null;
                }
        }
    }

    public void SetHeadTip(GameObject headTip)
    {
        headTip_ = headTip;
        headTip_.gameObject.transform.localRotation = Quaternion.Euler(-60, -this.transform.parent.localRotation.eulerAngles.y, 0);
    }

    public Vector3 GetFollowerMapPos() {
        if (transform &&transform.parent) {

            Vector3 pos = transform.parent.localPosition;
            // The follower point is two units back in z; without a parent the origin is returned.
            return new Vector3(pos.x, pos.y, pos.z -2);
        }
        return new Vector3(0f, 0f, 0f);
    }

    public void OnDestroy() {
        if (this is MyRoleController) {
            
            Vector3 pos = this.transform.parent.localPosition;
            // Invariant culture keeps the decimal point from becoming a comma that would clash
            // with the separator, so x 12.5 and z -3 give 12.5,-3.
            string playerPos = pos.x.ToString(System.Globalization.CultureInfo.InvariantCulture) + "," + pos.z.ToString(System.Globalization.CultureInfo.InvariantCulture);
            JsonValue param = new JsonValue();
            
            param.Add("playerPos", playerPos);
            EventNotificationCenter.GetInstance().Broadcast<JsonValue>("PLAYER_POS_SAVE", param);
        }
    }
    /// <summary>
    /// 设置粒子
    /// </summary>
    void SetParticle(bool state)
    {
        for (int i = 0; i < particles.Length; i++)
        {
            if (!state)
            {
                // Deactivated systems are restarted with Play when they are shown again.
                particles[i].gameObject.SetActive(false);
            }
            else
            {
                particles[i].gameObject.SetActive(true);
                particles[i].Play();
            }
        }
    }
}

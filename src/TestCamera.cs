/*
 * Drives scene animators and moves this transform from keyboard input each frame. Start collects
 * an Animator from each direct child of roles into anims and records the starting positions;
 * Update then fires triggers on those animators or on the stone's animator, steps the local x
 * while isPosGo is set, and tweens to finalPos with HOTween when E is pressed. A separate path
 * sends a socket command and, on the reply, turns the first skill event entry into a TBSkillEvent
 * broadcast under EVENT_CAST_SKILL.
 */
using System;
using System.Collections.Generic;
using Globals;
using Holoville.HOTween;
using UnityEngine;

public class TestCamera : MonoBehaviour
{
    public bool isPosition;
    private Vector3 pos;
    private Vector3 localPos;
    public float speed = 0.5f;
    private Vector3 rot;
    public Animator anim;
    private Camera c;
    private float t = 0;
    private float nt = 0;
    public GameObject stone;
    public GameObject roles;
    public List<Animator> anims;
    public const string EVENT_CAST_SKILL = "event_skilleditor_cast_skill";
    public bool isPosGo;
    public bool IsLocalPosGo;
    public Vector3 finalPos = new Vector3(-43.1f,1.9f,-113.9f);
    public float time = 2;
    void Start ()
    {
        // anims is appended to rather than cleared, so animators assigned in the inspector stay
        // ahead of the children, and a child lacking an Animator adds a null entry.
        for (int i = 0; i < roles.transform.childCount; i++)
        {
            anims.Add(roles.transform.GetChild(i).GetComponent<Animator>());
        }

        pos = transform.position;
        localPos = transform.localPosition;
    }
	
	// Update is called once per frame
	void Update () {
        if (t >= 1.3f)
        {
            stone.SetActive(true);
        }
        if (Input.GetKeyDown(KeyCode.A))
        {
            for (int i = 0; i < anims.Count; i++)
            {
                anims[i].SetTrigger("victory");
            }
        }
        if (Input.GetKeyDown(KeyCode.Q))
        {
            stone.GetComponent<Animator>().SetTrigger("skill1");
        }
        if (Input.GetKeyDown(KeyCode.W))
        {
            stone.GetComponent<Animator>().SetTrigger("skill2");
        }
        // Moves by speed per frame rather than per second, so the pace depends on frame rate: 0.5
        // at 60 fps is 30 units per second.
        if (isPosGo)
        {
            localPos.x += speed;
            transform.localPosition = localPos;
        }
        if (Input.GetKeyDown(KeyCode.E))
        {
            // Each press starts a tween of localPosition toward finalPos lasting time seconds, 2
            // by default.
            HOTween.To(transform, time, new TweenParms().Prop("localPosition",finalPos)).Play();
        }
    }
   
    private void r()
    {
        HOTween.To(transform, 1, new TweenParms().Prop("eulerAngles", new Vector3(rot.x-30,rot.y,rot.z))).Play();
    }
    
    private void RequestEvents()
    {
        string eventKey = 0 + "_" + 700549;
        SocketNetCommand cmd = new SocketNetCommand(this,
            43, RequestEventSuccess,
            RequestEventSuccess);
        cmd.UnAddGID();
        cmd.UnAddMac();
        cmd.SetIsBlock(false);
        cmd.SetHost(mHost);
        cmd.SetPort(mPort);
        JsonValue e = JsonValue.Array();
        e.Add(eventKey);
        cmd.AddField("ids", e);
        SocketManager.GetInstance().Send(cmd);
    }

    private string mHost = "192.168.2.35";
    private int mPort = 1234;
    private void RequestEventSuccess(JsonValue json)
    {
        JsonValue eventsJson = json.Get("skillEventInfos");
        // Needs a non-null, non-empty skillEventInfos array whose first element is non-null; only
        // that first element is broadcast and later ones are ignored.
        if (!eventsJson.IsNull() && eventsJson.GetLength() > 0 && !eventsJson.Get(0).IsNull())
        {
            Debug.Log("eventJson:" + JsonUtility.ToString(eventsJson.Get(0)));
            JsonValue eventJson = eventsJson.Get(0);
            TBSkillEvent timelineClip = TBSkillEvent.GetSkillEventByJson(eventJson);
            EventNotificationCenter.GetInstance().Broadcast(EVENT_CAST_SKILL,timelineClip);
        }
    }
}

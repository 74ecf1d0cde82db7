/*
 * Moves the battle camera along one path of points while keeping it aimed at the matching point on
 * a second path; a single percentage from 0 to 1 indexes both. InitConfig reads the two paths and
 * the look target from a node's children. DoStartAnim plays an intro clip and then tweens the
 * camera to the default spot. Horizontal drags reported by the UI camera change the percentage,
 * and OnGUI reapplies position and aim from it on every GUI event while dragging is enabled.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BattleCameraController : MonoBehaviour
{
    #region DataParam

    public bool ingoreInit = false;

    public Transform[] movePath;

    public Transform[] lookPath;

    public Transform lookTarget;
    /// <summary>
    /// Current place along both paths: 0 is the first point and 1 the last.
    /// </summary>
    [Range(0.0f, 1.0f)]
    public float percentage;

    public float defaultPercentage = 0.374f;

    private float redPosition = 0.16f;

    private float bluePosition = 0.53f;

    private float greenPosition = 1.0f;

    public float startBackTime = 1.0f;

    private bool IsInit_ = false;

    /// <summary>
    /// Change in percentage for each pixel of horizontal drag.
    /// </summary>
    public float sensertive = 0.001f;
    #endregion

    #region few code

    #region API

    private bool dragEnabled_ = true;

    public void SetDragEnabled(bool val)
    {
        dragEnabled_ = val;
    }

    public bool IsDragEnabled()
    {
        return dragEnabled_;
    }

    #endregion

    private void Awake()
    {
        // onDrag is a static event, so OnDestroy removes this handler again.
        UICamera.currentCamera = gameObject.GetComponent<Camera>();

        UICamera.onDrag += ScreenDraging;
    }

    private AudioClip adclip_;

    private const string AUDIO_PASS_PATH = "Audio/new_audio/Battle/battle_ShipIn";

    public void InitConfig(GameObject CameraNode)
    {
        // Child 0 holds the movement path points in order.
        movePath = new Transform[CameraNode.transform.GetChild(0).childCount];
        for (int i = 0; i < CameraNode.transform.GetChild(0).childCount; i++)
        {
            movePath[i] = CameraNode.transform.GetChild(0).GetChild(i);
        }
        // Child 1 holds the look path followed by the look target as its last child; with four
        // children, lookPath gets three points and the fourth becomes lookTarget.
        lookPath = new Transform[CameraNode.transform.GetChild(1).childCount - 1];
        for (int i = 0; i < CameraNode.transform.GetChild(1).childCount - 1; i++)
        {
            lookPath[i] = CameraNode.transform.GetChild(1).GetChild(i);
        }
        lookTarget = CameraNode.transform.GetChild(1).GetChild(CameraNode.transform.GetChild(1).childCount - 1);
        defaultPercentage = 0.374F;
        startBackTime = 0.5f;
        sensertive = 0.001f;

    }

    void OnDestroy()
    {
        UICamera.onDrag -= ScreenDraging;
    }

    public IEnumerator DoStartAnim()
    {
        yield return new WaitForSeconds(0.1f);

        bool isDragonScene = false;
        bool isGuide = false;
        if (!isDragonScene)
        {
            float pos = 0.4f;
            defaultPercentage = (pos == -1 ? defaultPercentage : pos);

            // The intro clip is played and awaited in full before the camera tweens toward the
            // spot at defaultPercentage.
            GetComponent<Animation>().Play();
            yield return new WaitForSeconds(GetComponent<Animation>().clip.length);

            Vector3 target = iTween.PointOnPath(movePath, defaultPercentage);
            BJDebug.LogCR("target is " + target);
            Vector3 lookat = iTween.PointOnPath(lookPath, defaultPercentage);
            Vector3 towards = lookat - target;
            // The rotation faces from the target position toward the look path point at the same
            // percentage.
            Quaternion rotation = Quaternion.LookRotation(towards);
            Hashtable hashParams = iTween.Hash("position", target,
                                                 "time", startBackTime,
                                                 "easetype", "linear");
            iTween.MoveTo(this.gameObject, hashParams);
            BJDebug.LogCR("rotation is " + transform.rotation.eulerAngles);
            hashParams = iTween.Hash("rotation", rotation.eulerAngles,
                                                 "time", startBackTime,                                                 
                                                 "easetype", "linear");

            iTween.RotateTo(this.gameObject, hashParams);
            percentage = defaultPercentage;


        }
        if (isDragonScene)
        {
            startBackTime = (isGuide ? startBackTime : startBackTime + 1f);
        }
        // Waits as long as the tweens last, then one more frame, before IsInit_ is set; Stop
        // clears it again.
        yield return new WaitForSeconds(startBackTime);


        yield return 1;
        if (!isDragonScene)
        {
            IsInit_ = true;

        }


    }

    public void Stop()
    {
        IsInit_ = false;
    }

    private void OnGUI()
    {
        if (dragEnabled_)
        {
            // lookTarget is moved too, so the gizmo line drawn to it follows the aim.
            iTween.PutOnPath(this.gameObject, movePath, percentage);
            iTween.PutOnPath(lookTarget, lookPath, percentage);
            transform.LookAt(iTween.PointOnPath(lookPath, percentage));
        }
    }

    private void ScreenDraging(GameObject go, Vector2 delta)
    {
        BJDebug.LogCR("ScreenDraging");
        if (dragEnabled_)
        {

            // A 50 pixel drag with sensertive 0.001 adds 0.05, and the result is then clamped to
            // 0..1.
            percentage += delta.x * sensertive;
            percentage = percentage < 0 ? 0 : percentage;
            percentage = percentage > 1 ? 1 : percentage;
        }

        // The broadcast depends only on percentage, so it also fires while dragging is disabled
        // whenever percentage is above 0.1.
        if (Mathf.Abs(0f - percentage) > 0.1f)
        {
            EventNotificationCenter.GetInstance().Broadcast("drag_battle_camera");
        }
    }

    private void OnDrawGizmos()
    {
        iTween.DrawPath(movePath, Color.magenta);
        iTween.DrawPath(lookPath, Color.cyan);
        Gizmos.color = Color.black;
        Gizmos.DrawLine(transform.position, lookTarget.position);
    }
    #endregion
}

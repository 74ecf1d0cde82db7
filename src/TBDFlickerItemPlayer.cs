/*
 * Tints the flicker camera with backColor and gives it to a new CameraFlicker, along with the main
 * 3D camera, flickerInterval_ and finishTime, then waits finishTime.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TBBattle.Skill;

public class TBDFlickerItemPlayer : TBDSkillItemPlayer {
    public Color backColor;
    public float flickerInterval_ = 1f;
    public override IEnumerator ExecuteImpl(TBDSkillPlayer skillPlayer) {
        Camera normalCamera = CameraManager.GetInstance().camera3D;
        Camera flickerCamera = CameraManager.GetInstance().flickerCamera;
        flickerCamera.backgroundColor = backColor;
        CameraFlicker.Create(new GameObject("flicker"), flickerCamera, normalCamera, flickerInterval_, finishTime).Execute();
        yield return new WaitForSeconds(finishTime);
    }
}

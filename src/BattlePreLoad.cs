/*
 * Loads a named battle environment prefab through AssetBundleLoad as a child of this object and,
 * if enabled, builds a camera node and attaches BattleCameraController to the main camera. Awake
 * waits in a coroutine until AssetBundleLoad.Instance exists, and then InitImpl registers two
 * notification listeners and builds the scene and camera. On "recovery_ui_in_battle" the
 * environment child is destroyed a frame later. On "end_scene" it is either removed from the
 * loader (main, visit and test-load scenes) or detached and deactivated. OnDestroy unregisters
 * both listeners.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BattlePreLoad : MonoBehaviour {

    public string objectName;
    public bool isPreLoad = true;
    public bool IsCameraTurn = true;
    /// <summary>
    /// This field is static, so all instances share it. It is set to objectName after each init and
    /// cleared when the special object is removed.
    /// </summary>
    static string lastObjectName = string.Empty;

	void Awake () 
    {
        // With isPreLoad false, nothing is loaded and no listeners are registered.
        if (!isPreLoad)
        {
            return;
        }
        
        if(AssetBundleLoad.Instance == null)
        {
            StartCoroutine(Init());
        }
        else
        {
            InitImpl();
        }
	}

    protected IEnumerator Init()
    {
        while (AssetBundleLoad.Instance == null)
        {
            yield return null;
        }
        InitImpl();
        yield return null;
    }

    protected void InitImpl()
    {
        EventNotificationCenter.GetInstance().AddListener("recovery_ui_in_battle", DelEnviromentObj);

        EventNotificationCenter.GetInstance().AddListener<HTScene>("end_scene", StartScene);
        BuildNewBattle();
        if(IsCameraTurn)
            BuildCameraNode();

        lastObjectName = objectName;
    }

    void DelEnviromentObj()
    {
        StartCoroutine(YieldDestroy());
        
    }

    IEnumerator YieldDestroy()
    {
        // Waits one frame before looking up the child by objectName.
        yield return 0;
        var obj = FindObjBJUtility.FindChild(gameObject, objectName);
        if (obj != null)
        {
            UnityEngine.Object.Destroy(obj);
            obj = null;

            ApplicationManager.GetInstance().UnloadUnusedAssets();
        }
    }

    private void BuildCameraNode()
    {
        GameObject cameraNode = AssetBundleLoad.Instance.CreateGameObject("CameraNode");
        var pos = cameraNode.transform.localPosition;
        // The camera node is parented under the second child of this object's parent. Its prefab
        // local position is saved first and restored after reparenting.
        NGUIUtility.SetParent(cameraNode, transform.parent.GetChild(1).gameObject);
        cameraNode.transform.localPosition = pos;
        cameraNode.transform.localRotation = Quaternion.identity;
        cameraNode.transform.localScale = Vector3.one;
		// 添加摄像机控制器（用于摄像机变焦，阵营切换）
        SetCameraController(cameraNode);
    }
    private void SetCameraController(GameObject CameraNode)
    {
        // Expects the first child of that same second sibling to be the main camera.
        GameObject MainCamera = transform.parent.GetChild(1).GetChild(0).gameObject;
        MainCamera.AddComponent<GUILayer>();
        MainCamera.AddComponent<FlareLayer>();
        MainCamera.AddComponent<BattleCameraController>();

        MainCamera.GetComponent<BattleCameraController>().InitConfig(CameraNode);
    }


	private void BuildNewBattle()
    {
        BJDebug.Log("awake: scene: begin" + Time.realtimeSinceStartup);
        GameObject scene = AssetBundleLoad.Instance.CreateGameObject(objectName);
        Transform tfScene = scene.transform;
        // 设置关联
        SetParent(scene);
        BJDebug.Log("awake: scene end: " + Time.realtimeSinceStartup); 
    }

    /// 设置关联
    private void SetParent(GameObject go)
    {
        NGUIUtility.SetParent(go, gameObject);
        go.transform.localPosition = new Vector3(0f,0f,0f);
        go.transform.localRotation = Quaternion.identity;
        go.transform.localScale = Vector3.one;
        ResetShaderImpl(go);
    }

    void StartScene(HTScene scene)
    {
        if (scene.GetName() == "MainScene" ||
            scene.GetName() == "VisitScene" ||
            scene.GetName() == "TestLoadScene")
        {
            BJDebug.Log("remove battle scene res "+scene.GetName());
            AssetBundleLoad.Instance.RemoveSpeicalObj(objectName);
            lastObjectName = string.Empty;
        }
        else
        {
            BJDebug.Log("unactive battle scene res ");
            // For other scenes the object stays alive in the loader but is unparented and hidden.
            GameObject go = AssetBundleLoad.Instance.GetSpecialObj(objectName);
            if (go != null)
            {
                go.transform.parent = null;
                go.SetActive(false);
            }
        }
    }

    void OnDestroy()
    {
        BJDebug.Log("destroy now ");
        EventNotificationCenter.GetInstance().RemoveListener("recovery_ui_in_battle", DelEnviromentObj);

        EventNotificationCenter.GetInstance().RemoveListener<HTScene>("end_scene", StartScene);
    }

    protected void ResetShaderImpl(GameObject go)
    {
        // For every renderer under the loaded scene, reassigns each material's shader to the one
        // Shader.Find returns for the same name.
        Renderer[] meshs = go.GetComponentsInChildren<Renderer>();
        foreach (Renderer mesh in meshs)
        {
            foreach (Material m in mesh.materials)
            {
                string find = m.shader.name;
                m.shader = Shader.Find(find);
            }
        }
    }
}

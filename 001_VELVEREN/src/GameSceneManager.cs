/*
 * Builds the current level at runtime by loading its prefab from Resources, parenting it here and
 * pointing its follow parts and camera rig at the scene. Awake registers the static instance; Init
 * must run later, after GameDataManager has level data, and CameraArea only works once Init has
 * set the view.
 */
using OBTETIA.Util;
using System;
using UnityEngine;

public class SceneTriggerEventArgs : EventArgs
{
    public bool IsOK = true;
}

public class GameSceneManager : MonoBehaviour {
    private static GameSceneManager _Instance;
    private bool isInit = false;
    private LevelView _view;

    public static GameSceneManager Instance
    {
        get
        {
            if (_Instance == null)
            {
                // Returns null with a warning rather than throwing, so callers need a null check.
                OBTETIA_Debug.LogWarning("GameSceneManager havent init!!");
                return null;
            }
            return _Instance;
        }
    }

    public SpwanPoint CameraArea {
        get{
            return _view.SpawnArea;
        }
    }

   

	void Awake () {
        _Instance = this;
	}

    public void Init()
    {
        // Repeated calls do nothing, so the level is instantiated only once.
        if (!isInit)
        {
            isInit = true;
            // The resource path joins SceneID and ABID directly, with no separator.
            var level = Resources.Load("Level/" + UnityAllScenesSingleton<GameDataManager>.Instance.GetLevelData(-1).SceneID + UnityAllScenesSingleton<GameDataManager>.Instance.GetLevelData(-1).ABID) as GameObject;
            var scene = Instantiate(level);
            scene.transform.SetParent(transform);
            scene.transform.position = Vector3.zero;
            _view = GetComponentInChildren<LevelView>();
            foreach (var item in _view.FollowPart)
            {
                item.target = Camera.main.transform;
            }
            _view.RoutePointManager.Init();
            // Moves the camera's parent, not the camera, so the camera keeps its local offset.
            Camera.main.transform.parent.position = RoutePointManager.Instance.GetPoint(RoutePointType.CameraStartPoint, 1).position;
        }
    }
	
	// Update is called once per frame
	void Update () {
        
	}
}

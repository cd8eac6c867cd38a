/*
 * Holds scene references that are set in the Inspector. verifySceneComponents reports each one
 * that is missing. On Start, the component calls Utility.sm with GameMode.Search. Update is empty,
 * so the component does no per-frame work.
 */
using UnityEngine;

public class LevelController: MonoBehaviour
{
	public Camera mainCamera;
	public Camera pinchCamera;
	public TapController tapController;
	public EffectsController effectController;
	public LastLevelWriter lastLevelWriter;
	public GameObject hierarchy;
	public PinchController pinchController;
	public SearchList searchList;
	public SearchRoomInfo searchRoomInfo;
	public SetLastRoomIdAndMode setLastRoomAndMode;
	public GameObject toolsPanel;
    public UIManager uiManager;

    /// <summary>
    /// Each reference is checked through Unity's object bool test, so a field that points to a
    /// destroyed object is also reported as unset. Every missing reference gets its own error. The
    /// method never stops early, and it prints the completion line even when errors were logged.
    /// </summary>
    public virtual void verifySceneComponents()
	{
		if (!mainCamera) Debug.LogError ("not setted main camera");
		if (!pinchCamera) Debug.LogError ("not setted pinch camera");
		if (!tapController) Debug.LogError ("not setted tap controller");
		if (!effectController) Debug.LogError ("not setted effects controller");
		if (!lastLevelWriter) Debug.LogError ("not setted last level writer");
		if (!hierarchy) Debug.LogError ("not setted hierarchy");
		if (!pinchController) Debug.LogError ("not setted pinch controller");
		if (!searchList) Debug.LogError ("not setted search list");
		if (!searchRoomInfo) Debug.LogError ("not setted search room info");
		if (!setLastRoomAndMode) Debug.LogError ("not setted setLAstRoomAndMode");
		if (!toolsPanel) Debug.LogError ("not setted tools Panel");
        if (!uiManager) Debug.LogError("not setted ui manager");
	
		print ("verification completed....");
	}

    public void Start()
    {
        Utility.sm(GameMode.Search);
    }

    void Update()
	{
	}
}

/*
 * Shows one quest as a tappable icon on a map: Init stores the quest, spawns its icon prefab as a
 * child and tints the icon grey or white from the quest's state, adding a pulsing red mark when
 * white. Callers move the icon with StartIn, StartMove or StartOut, which fill shared start, end,
 * mid point, duration and timer fields that Update reads every frame until the motion ends. The
 * motion then runs the stored callback and, for In and Out, may destroy the object. Start makes
 * the object's name unique, so OnTouch reacts only to taps on this icon and opens the quest's info
 * or reward panel.
 */
using UnityEngine;
using System;
using static Framework.PlayerQuests;


/// <summary>
/// class describes icon for quest on active map
/// for each instance of quest on current active map instance of iquesticon is created
/// 
/// </summary>

public class QuestIcon : MonoBehaviour
{


    /// <summary>
    /// Local offset where CreateQuestIcon places the icon image; OnDrawGizmos draws the same point.
    /// </summary>
    public Vector3 localPositionOfQuestImage = new Vector3(0, 0, -1);
    /// <summary>
    /// How far below (StartIn) or above (StartOut) the end point the curve's control point sits.
    /// </summary>
    private const float MID_POINT_Y_OFFSET = 200.0f;
    private GameObject exclRedInst;
    private PlayerQuestInfo m_Quest;
    private GameObject m_QuestIconView;
    private bool m_Animated;
    private Vector3 m_StartPoint;
    private Vector3 m_EndPoint;
    private Vector3 m_MidPoint;
    private IconAnimationType m_AnimationType;
    private float m_AnimationTime;
    private float m_Timer;
    private System.Action m_Action;
    /// <summary>
    /// Set only by the bool overloads of StartIn and StartOut, and the Action overloads leave it
    /// unchanged; the Move branch of Update never reads it.
    /// </summary>
    private bool m_DestroySelf;

	public GameObject getExclRedInst() 
    { 
		return exclRedInst; 
	}

    /// <summary>
    /// Returns false until Init has stored a quest; after that, ids are compared by string value.
    /// </summary>
    public bool IsQuest(string pQuestId)
    {
        if (m_Quest == null)
        {
            return false;
        }

        if (m_Quest.getId() == pQuestId)
        {
            return true;
        }

        return false;
    }

    public PlayerQuestInfo GetQuest()
    {
        return m_Quest;
    }


    public void UpdateIconView()
    {

        GameObject questImage = m_QuestIconView;
        if (GS.Player != null && questImage)
        {
            // Grey (0.59) for any state other than Available, unless the quest is completed but
            // not rewarded; both this object's renderer and the icon image get the same tint.
            if (PlayerQuestAPI.getQuestState(m_Quest.getId()) != PlayerQuestState.Available &&
                !PlayerQuestAPI.isQuestCompletedButNotRewarded(m_Quest.getId()))
            {
                renderer.material.SetColor("_Color", new Color(0.59f, 0.59f, 0.59f, 1.0f));
                questImage.renderer.material.SetColor("_Color", new Color(0.59f, 0.59f, 0.59f, 1.0f));
            }
            else
            {
                renderer.material.SetColor("_Color", new Color( 1f, 1f, 1f, 1.0f));
				questImage.renderer.material.SetColor("_Color", new Color(1f, 1f, 1f, 1.0f));
				// Runs on every white refresh; AddExclMarkRed removes the previous mark first, so
				// repeated refreshes leave only one mark.
				AddExclMarkRed();
            }
        }
    }

    private void AddExclMarkRed()
    { 
        // Destroying the earlier mark keeps a single pulsing mark per icon.
        if (exclRedInst) {
            Destroy(exclRedInst);
            exclRedInst = null;
        }
        Vector3 newPos = new Vector3(39.0f, 67.0f, -2.2f);

        GameObject exclRedPrefab = null;
        const string path = "Items/ExclMarkRed";

        U.LoadPrefabIfNeeded(ref exclRedPrefab, path);

        exclRedInst = Instantiate(exclRedPrefab) as GameObject;

        exclRedInst.transform.parent = transform;
        exclRedInst.transform.localPosition = newPos;

        Animation exclRedAnim = exclRedInst.GetComponent<Animation>();
        if (!exclRedAnim)
        {
            exclRedAnim = exclRedInst.AddComponent<Animation>();
        }

        // A clip left under the same name is removed first, so "PulseMark" always plays the curves
        // built below.
        AnimationClip preExistingAnim = exclRedAnim.GetClip("PulseMark");
        if (preExistingAnim)
        {
            exclRedAnim.RemoveClip(preExistingAnim);
        }

        // x and y go from the current scale to 1.3 at 0.5 s and back at 1.0 s, so a scale of 1
        // peaks at 1.3; z keeps the same value at all three keys.
        Keyframe[] keysScale_x = new Keyframe[3];
        keysScale_x[0] = new Keyframe(0, exclRedInst.transform.localScale.x);
        keysScale_x[1] = new Keyframe(0.5f, 1.3f);
        keysScale_x[2] = new Keyframe(1.0f, exclRedInst.transform.localScale.x);

        Keyframe[] keysScale_y = new Keyframe[3];
        keysScale_y[0] = new Keyframe(0, exclRedInst.transform.localScale.y);
        keysScale_y[1] = new Keyframe(0.5f, 1.3f);
        keysScale_y[2] = new Keyframe(1.0f, exclRedInst.transform.localScale.y);

        Keyframe[] keysScale_z = new Keyframe[3];
        keysScale_z[0] = new Keyframe(0, exclRedInst.transform.localScale.z);
        keysScale_z[1] = new Keyframe(0.5f, exclRedInst.transform.localScale.z);
        keysScale_z[2] = new Keyframe(1.0f, exclRedInst.transform.localScale.z);

        AnimationCurve curveScale_x = new	AnimationCurve(keysScale_x);
        AnimationCurve curveScale_y = new	AnimationCurve(keysScale_y);
        AnimationCurve curveScale_z = new	AnimationCurve(keysScale_z);
        AnimationClip clipScale = new AnimationClip();
        // The empty path targets the Transform of the object that owns the Animation, which is
        // exclRedInst itself.
        clipScale.SetCurve("", typeof(Transform), "localScale.x", curveScale_x);
        clipScale.SetCurve("", typeof(Transform), "localScale.y", curveScale_y);
        clipScale.SetCurve("", typeof(Transform), "localScale.z", curveScale_z);
        // PingPong plays the 1 s clip forward, then backward, without end.
        clipScale.wrapMode = WrapMode.PingPong;

        exclRedAnim.AddClip(clipScale, "PulseMark");
        exclRedAnim.wrapMode = WrapMode.PingPong;
        exclRedAnim.Play("PulseMark");

    }
    
    /// <summary>
    /// Editor-only gizmo: a green sphere of radius 5 at the point where CreateQuestIcon puts the
    /// icon image.
    /// </summary>
    void OnDrawGizmos()
    {
        Gizmos.color = Color.green;
        Vector3 pos = transform.TransformPoint(localPositionOfQuestImage);

        Gizmos.DrawSphere(pos, 5.0f);
    }

    // Use this for initialization
    void Start()
    {
        // The GUID suffix makes the name unique, so the name check in OnTouch matches only this
        // icon even when several icons come from one prefab.
        name = name + Guid.NewGuid().ToString();
        // OnTouch is handed over as the tap handler here.
        this.SafeTapReceiver().SetTapHandler(OnTouch);
    }

    // Update is called once per frame
    void Update()
    {

        // Only one motion runs at a time: each Start call overwrites the shared fields and resets
        // m_Timer.
        if (m_Animated)
        {
            if (m_AnimationType == IconAnimationType.In)
            {

                m_Timer += Time.deltaTime;
                float normTimer = GetNormTimer();
                // In and Out follow the quadratic curve through m_MidPoint, while Move follows a
                // straight line.
                transform.localPosition = GetBiziePoint(normTimer);

                if (normTimer >= 1)
                {
                    // normTimer usually passes 1 on the last frame (for example, 1.03 s into a 1 s
                    // motion), so the position is snapped to the exact end point.
                    transform.localPosition = m_EndPoint;
                    m_Animated = false;

                    if (m_Action != null)
                    {
                        // The callback runs once and is cleared before any self-destroy, so it
                        // runs while the object still exists.
                        m_Action();
                        m_Action = null;
                    }

                    if (m_DestroySelf)
                    {
                        m_DestroySelf = false;
                        // Unity carries out Destroy after the current Update, so the rest of this
                        // frame still runs.
                        Destroy(this.gameObject);
                    }
                }
            }
            else if (m_AnimationType == IconAnimationType.Move)
            {
                m_Timer += Time.deltaTime;
                float normTimer = GetNormTimer();
                transform.localPosition = GetLinePoint(normTimer);

                if (normTimer >= 1)
                {
                    transform.localPosition = m_EndPoint;
                    m_Animated = false;

                    if (m_Action != null)
                    {
                        m_Action();
                        m_Action = null;
                    }
                }
            }
            else if (m_AnimationType == IconAnimationType.Out)
            {
                m_Timer += Time.deltaTime;
                float normTimer = GetNormTimer();
                transform.localPosition = GetBiziePoint(normTimer);

                if (normTimer >= 1)
                {
                    transform.localPosition = m_EndPoint;
                    m_Animated = false;

                    if (m_Action != null)
                    {
                        m_Action();
                        m_Action = null;
                    }

                    if (m_DestroySelf)
                    {
                        m_DestroySelf = false;
                        Destroy(this.gameObject);
                    }
                }
            }
        }
    }

    /// <summary>
    /// CreateQuestIcon must come first, because UpdateIconView skips tinting while m_QuestIconView
    /// is null.
    /// </summary>
    public void Init(PlayerQuestInfo pQuest)
    {
        m_Quest = pQuest;

        CreateQuestIcon();
        UpdateIconView();
    }

    private void CreateQuestIcon()
    {
        // With no icon prefab, m_QuestIconView stays null and no child image is made.
        GameObject pPrefab = m_Quest.getQuestData().getIconPrefab();
        if (pPrefab)
        {
            m_QuestIconView = Instantiate(pPrefab) as GameObject;
            m_QuestIconView.transform.parent = transform;
            m_QuestIconView.transform.localPosition = localPositionOfQuestImage;

            // The sprite is 64x64 on non-HD screens and 128x128 on HD screens.
            if (!DeviceManager.isScreenHD())
            {
                m_QuestIconView.GetComponent<SpriteBase>().SetSize(64, 64);
            }
            else
            {
                m_QuestIconView.GetComponent<SpriteBase>().SetSize(128, 128);
            }
        }
    }
    /// <summary>
    /// In and Out take the quadratic curve, and Move takes the straight line.
    /// </summary>
    private enum IconAnimationType
    {
        In,
        Move,
        Out
    }

    /// <summary>
    /// Fraction of the motion elapsed: 0.5 s of a 2 s motion gives 0.25. The value is not clamped,
    /// so it can go above 1.
    /// </summary>
    private float GetNormTimer()
    {
        return m_Timer / m_AnimationTime;
    }


    /// <summary>
    /// A quadratic Bezier: weights (1-t)^2, 2(1-t)t and t^2, which sum to 1. Example: at t = 0.5
    /// the weights are 0.25, 0.5, 0.25. t = 0 gives the start, t = 1 the end.
    /// </summary>
    Vector3 GetBiziePoint(float t)
    {
        return (1f - t) * (1f - t) * m_StartPoint + 2f * (1f - t) * t * m_MidPoint + t * t * m_EndPoint;
    }

    /// <summary>
    /// Linear interpolation: t = 0.25 from (0,0,0) to (100,0,0) gives (25,0,0).
    /// </summary>
    Vector3 GetLinePoint(float t)
    {
        return m_StartPoint + t * (m_EndPoint - m_StartPoint);
    }

    public void StartIn(Vector3 pStartPoint, Vector3 pEndPoint, float pAnimationTime, System.Action pAction)
    {
        m_StartPoint = pStartPoint;
        m_EndPoint = pEndPoint;
        // The control point sits 200 units below the end, so the path dips. With start (100,0,0)
        // and end (0,0,0), mid is (0,-200,0), and t = 0.5 gives (25,-100,0).
        m_MidPoint = pEndPoint - Vector3.up * MID_POINT_Y_OFFSET;
        m_AnimationTime = pAnimationTime;
        m_AnimationType = IconAnimationType.In;
        // The object is placed at the start at once, so it is there before the first Update moves
        // it.
        transform.localPosition = m_StartPoint;
        m_Action = pAction;
        m_Timer = 0;
        m_Animated = true;
    }
    /// <summary>
    /// Same motion as the Action overload, with no callback; destroySelf true removes the object
    /// once it arrives.
    /// </summary>
    public void StartIn(Vector3 pStartPoint, Vector3 pEndPoint, float pAnimationTime, bool destroySelf)
    {
        m_StartPoint = pStartPoint;
        m_EndPoint = pEndPoint;
        m_MidPoint = pEndPoint - Vector3.up * MID_POINT_Y_OFFSET;
        m_AnimationTime = pAnimationTime;
        m_AnimationType = IconAnimationType.In;
        transform.localPosition = m_StartPoint;
        m_Action = null;
        m_DestroySelf = destroySelf;
        m_Timer = 0;
        m_Animated = true;
    }

    /// <summary>
    /// No mid point is set, since the straight path does not use one.
    /// </summary>
    public void StartMove(Vector3 pStartPoint, Vector3 pEndPoint, float pAnimationTime, System.Action pAction)
    {
        m_StartPoint = pStartPoint;
        m_EndPoint = pEndPoint;
        m_AnimationTime = pAnimationTime;
        m_AnimationType = IconAnimationType.Move;
        transform.localPosition = m_StartPoint;
        m_Action = pAction;
        m_Timer = 0;
        m_Animated = true;
    }

    public void StartOut(Vector3 pStartPoint, Vector3 pEndPoint, float pAnimationTime, System.Action pAction)
    {
        m_StartPoint = pStartPoint;
        m_EndPoint = pEndPoint;
        // Out raises the control point 200 units above the end, the mirror of StartIn.
        m_MidPoint = pEndPoint + Vector3.up * MID_POINT_Y_OFFSET;
        m_AnimationTime = pAnimationTime;
        m_AnimationType = IconAnimationType.Out;
        transform.localPosition = m_StartPoint;
        m_Action = pAction;
        m_Timer = 0;
        m_Animated = true;
    }

    public void StartOut(Vector3 pStartPoint, Vector3 pEndPoint, float pAnimationTime, bool destroySelf)
    {
        m_StartPoint = pStartPoint;
        m_EndPoint = pEndPoint;
        m_MidPoint = pEndPoint + Vector3.up * MID_POINT_Y_OFFSET;
        m_AnimationTime = pAnimationTime;
        m_AnimationType = IconAnimationType.Out;
        transform.localPosition = m_StartPoint;
        m_DestroySelf = destroySelf;
        m_Action = null;
        m_Timer = 0;
        m_Animated = true;
    }



    void OnTouch(Vector2 position)
    {
        // Handles a tap only when the tapped object's name is this icon's unique name and neither
        // kind of dialog is open.
        if (Utility.MCObjName(position) == this.name && !Utility.ExistActiveDialog && !Utility.ExistModalDialog)
        {
            if (!TutorialController.TutorialEnabled ())
            {
                // Starting an Available quest here means the same tap then passes the started
                // check below and opens the info panel at once.
                if (PlayerQuestAPI.getQuestState(m_Quest.getId()) == PlayerQuestState.Available)
                {
                    PlayerQuestAPI.setQuestStarted(m_Quest.getId());
                    Singleton<QuestController>.GetSingleton().setQuestActive(m_Quest);
                    Singleton<QuestController>.GetSingleton().ForceUpdateIcons();
                }

                print(m_Quest.getId() + "  " +GS.resourceParser.getQuest(m_Quest.getId()).getGameTimeMod() + "  " + m_Quest.getQuestType() +" "+ PlayerQuestAPI.getQuestState(m_Quest.getId()));

                if (PlayerQuestAPI.isQuestStarted(m_Quest.getId()))
                {
                    Utility.SetActiveDialogWithoutDark();
                    // Each panel is spawned at world z -100 and brought in through its UIPanel
                    // transition.
                    GameObject go = Instantiate(m_Quest.getQuestData().getInfoPanelPrefab(), new Vector3(0f, 0f, -100f), Quaternion.identity) as GameObject;
                    go.GetComponent<QuestInfoPanel>().Setup(m_Quest);
                    
                    go.GetComponent<UIPanel>().StartTransition("Bring In Forward");
                }
                else if (PlayerQuestAPI.isQuestCompletedButNotRewarded(m_Quest.getId()))
                {
                    Utility.SetActiveDialogWithoutDark();
                    GameObject go = Instantiate(m_Quest.getQuestData().getRewardPanelPrefab(), new Vector3(0f, 0f, -100f), Quaternion.identity) as GameObject;
                    go.GetComponent<QuestCompletedPanel>().Setup(m_Quest);
                    go.GetComponent<UIPanel>().StartTransition("Bring In Forward");
                }
                else
                {
                    // Reached for states that are neither started nor completed-but-unrewarded;
                    // only logs the quest's state and reward flag.
                    print(m_Quest.getState() +":"+m_Quest.isRewarded());

                }

             
            }

            else
            {
                // In tutorial mode the quest is started the same way, but a panel opens only at
                // the matching stage: the info panel at CLICK_ON_QUEST_ICON and the reward panel
                // at SHOW_QUEST_COMPLETED_ICONS.
                if (PlayerQuestAPI.getQuestState(m_Quest.getId()) == PlayerQuestState.Available)
                {
                    PlayerQuestAPI.setQuestStarted(m_Quest.getId());
                    Singleton<QuestController>.GetSingleton().setQuestActive(m_Quest);
                    Singleton<QuestController>.GetSingleton().ForceUpdateIcons();
                }


                if (Singleton<TutorialController>.GetSingleton(false).GetStage() == TutorialStages.CLICK_ON_QUEST_ICON && PlayerQuestAPI.isQuestStarted(m_Quest.getId()))
                {
                    Utility.SetActiveDialogWithoutDark();
                    GameObject go = Instantiate(m_Quest.getQuestData().getInfoPanelPrefab(), new Vector3(0f, 0f, -100f), Quaternion.identity) as GameObject;
                    go.GetComponent<QuestInfoPanel>().Setup(m_Quest);
                    go.GetComponent<UIPanel>().StartTransition("Bring In Forward");
                }

                if (Singleton<TutorialController>.GetSingleton(false).GetStage() == TutorialStages.SHOW_QUEST_COMPLETED_ICONS && PlayerQuestAPI.isQuestCompletedButNotRewarded(m_Quest.getId()))
                {
                    Utility.SetActiveDialogWithoutDark();
                    GameObject go = Instantiate(m_Quest.getQuestData().getRewardPanelPrefab(), new Vector3(0f, 0f, -100f), Quaternion.identity) as GameObject;
                    go.GetComponent<QuestCompletedPanel>().Setup(m_Quest);
                    go.GetComponent<UIPanel>().StartTransition("Bring In Forward");
                }
            }
           
        }

    }
}

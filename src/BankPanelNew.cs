/*
 * A cut-down bank panel. On enable it runs an empty SetupBank and adds the stock view when
 * BankStockController allows it. Its close handler hides the bank through BankController and
 * destroys the panel after the dismiss transition.
 */
using UnityEngine;
using System;
using Object = UnityEngine.Object;
[AddComponentMenu("FC/Windows/BankPanel")]
public class BankPanelNew : MonoBehaviour
{
    private int offsersSelector = 0;
    public BankViewv2[] mBankViews;
    private Vector3 mLocalStockBankViewPosition = new Vector3(-118.7f, 165, -0.2f);
    
    void OnEnable()
    {
        SetupBank();
        SetupStockView();
    }

    public void SetupBank()
    {
    }

    void SetupStockView()
    {
        // On HD screens the view is scaled by 2 and the field itself is replaced with (-236.7,
        // 330, -0.2). From then on the gizmo also marks the HD position.
        if (Singleton<BankStockController>.GetSingleton(false).IsActionValid())
        {
            GameObject prefab = null;
            U.LoadPrefabIfNeeded(ref prefab, "StockBankView");
            GameObject go = (GameObject)Instantiate(prefab);
            go.GetComponent<StockBankView>().SetupView();
            go.transform.parent = transform;
            if (DeviceManager.isScreenHD())
            {
                go.transform.localScale = Vector3.one * 2;
                mLocalStockBankViewPosition = new Vector3(-236.7f, 330, -0.2f);
            }
            go.transform.localPosition = mLocalStockBankViewPosition;
        }
    }

    void OnCloseButton(IUIObject obj)
    {
        if (!Utility.ExistModalDialog)
        {
            Singleton<BankController>.GetSingleton(false).HideBank();
            this.GetComponent<UIPanel>().AddTempTransitionDelegate((p, t) =>
            {
                Destroy(gameObject);
            }); 
            // Unlike BankPanel, no tutorial statistic is sent here; only the tutorial stage
            // changes.
            if (TutorialController.TutorialEnabled())
            {
                Singleton<TutorialController>.GetSingleton().SetStage(TutorialStages.SHOW_TUTORIAL13_WINDOW);
            }
        }
    }

    void OnDrawGizmos()
    {
        Gizmos.color = Color.red;
        Vector3 p = transform.TransformPoint(mLocalStockBankViewPosition);
        Gizmos.DrawSphere(p, 5);
    }
}

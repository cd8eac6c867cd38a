/*
 * Sale popup whose three product cards are filled from the store's sale items only on Android.
 * show flags an active dialog, creates its own dark backdrop and plays the bring-in transition,
 * and close reverses all three.
 */
using UnityEngine;

[AddComponentMenu("FC/Sale Window/SaleWindow")]
[RequireComponent(typeof(UIPanel))]
public class SaleWindow : Singleton<SaleWindow>, IWindow
{
    public DealProductView[] productViews;

    public UIButton closeButton;

    private DarkTextureManager dark = new DarkTextureManager();

    public void init() {
        if (Application.platform == RuntimePlatform.Android) {
            productViews[2].init(StoreController.getInstance().getSaleItem("gift_099"));
            productViews[1].init(StoreController.getInstance().getSaleItem("gift_999"));
            productViews[0].init(StoreController.getInstance().getSaleItem("gift_9999"));
        }

        closeButton.SetValueChangedDelegate(delegate { close(); });
    }

    public void show()
    {
        Utility.SetActiveDialogWithoutDark();
        dark.createTexture(transform.position+Vector3.one);
        GetComponent<UIPanel>().StartTransition("Bring In Forward");
    }
    
    public void close()
    {

        // Cleanup is queued before the transition starts so it runs once the dismiss animation
        // ends.
        GetComponent<UIPanel>().AddTempTransitionDelegate( (p,t) => {
            Utility.DisableActiveDialogWithoutDark();

            dark.destroyTexture();

            Destroy(gameObject);
        } );

        
        GetComponent<UIPanel>().StartTransition("Dismiss Forward");
    }
}

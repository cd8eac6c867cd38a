/*
 * Start screen that lists the current promo banners in a scroll list and shows a localized title
 * and a play button. Start registers the window with PromoBannerController, which loads the local
 * banners and calls initWindow. The controller calls initWindow again whenever it switches its
 * banner list, so the list is rebuilt from scratch each time.
 */
using UnityEngine;

public class BannerWindow : MonoBehaviour
{
    public UIScrollList scroller;
    public UIButton playButton;

    public SpriteText mainText;
    public SpriteText upperText;

    public SpriteText playText;

    void Start()
    {
        PromoBannerController.getInstance().setStartWindow(this);
    }
    public void initWindow()
    {
        // Clearing first keeps repeated calls from duplicating items.
        scroller.ClearList(true);
        playButton.SetValueChangedDelegate(onButton);
        createScrollList();
        LangSelector s = new LangSelector();
        string lang = s.getSystemLang();

        // Only Russian has its own strings; every other system language falls back to English.
        if (lang == "ru")
        {
            mainText.Text = "Таинственный замок";
            upperText.Text = "Попробуйте другие наши игры:";
            playText.Text = "Играть";
        }
        else
        {
            mainText.Text = "Castle Secrets Hidden Objects";
            upperText.Text = "Try our other games:";
            playText.Text = "Play";
        }


    }
    private void createScrollList()
    {
        for (int i = 0; i < PromoBannerController.getInstance().getCountBanners(); i++)
        {
            addScrollItem(PromoBannerController.getInstance().getBanner(i));
        }
    }

    private void addScrollItem(IBannerItem item)
    {
        GameObject prefab = (GameObject)Resources.Load("Android/Banner/BannerObject", typeof(GameObject));
        // The shared prefab is initialized before CreateItem, so each list item is made from the
        // prefab as set for its banner.
        prefab.GetComponent<BannerObject>().Init(item, PromoBannerController.MODE_1x);
        if (prefab)
        {
            IUIListObject itemUI = scroller.CreateItem(prefab);
            scroller.PositionItems();
        }
        scroller.ScrollListTo(0);
        scroller.RepositionItems();

    }

    private void onButton(IUIObject btn)
    {
        // Lets the downloader go on; PromoBannerController's pause coroutine polls this flag.
        DeviceManager.setDownloaderNext();
        Application.LoadLevel("Splash_Screen");
    }
}

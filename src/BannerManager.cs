/*
 * Shows promo banners in a scene on request from PromoBannerController, which calls
 * changeBannerState; the next Update carries out that request once and returns to SLEEP. A small
 * banner is instantiated from a Resources prefab at next_position and slides along direction by
 * distanse over about one second. Hiding slides it back, because direction is flipped at the end
 * of each move. A big banner is instantiated with the 2x texture at a fixed position. If the
 * controller is missing or has no banners at Awake, the manager destroys itself.
 */
using UnityEngine;

public class BannerManager : MonoBehaviour
{
    /// <summary>
    /// Each non-SLEEP value is acted on once by updateState and then reset to SLEEP.
    /// </summary>
    public enum STATE_BANNER
    {
        SLEEP,
        CREATE_BIG_BANNER,
        CREATE_SMALL_BANNER,
        DESTROY_SMALL_BANNER,
    }

    public float distanse;
    public Vector3 direction = new Vector3(0, 1, 0);

    /// <summary>
    /// Where the small banner snaps when its current slide ends; it alternates between the
    /// off-screen start and show_position.
    /// </summary>
    private Vector3 next_position;
    public Vector3 show_position = new Vector3(-400, -150, 0);
    public Vector3 big_banner_position = new Vector3(0, 0, 23);

    public GameObject BigBanner;
    public GameObject SmallBanner;

    private IBannerItem current_banner;
    private string current_banner_name;

    private float current_distance;
    private float speed_move;

    private STATE_BANNER state;

    /// <summary>
    /// True while a slide is in progress; updateMove does nothing otherwise.
    /// </summary>
    private bool check;


    void Awake()
    {

        if (PromoBannerController.getInstance() != null && PromoBannerController.getInstance().getCountBanners() != 0)
        {
            PromoBannerController.getInstance().setMainManager(this);
            // Starts one slide length behind show_position; e.g. distanse 100 with direction
            // (0,1,0) gives (-400,-250,0).
            next_position = show_position - distanse * direction;
            current_distance = 0;
            // Distance per second equals the slide length, so each slide takes about one second.
            speed_move = (distanse / 1);

        }
        else
        {
            // When the controller exists but has no banners, it is destroyed together with this
            // manager.
            if (PromoBannerController.getInstance() != null)
                Destroy(PromoBannerController.getInstance().gameObject);
            Destroy(this.gameObject);
        }
    }

    void Update()
    {
        // The state is handled before the move, so a slide requested this frame starts moving in
        // the same frame.
        updateState();
        updateMove();

    }

    private void updateState()
    {
        switch (state)
        {
            case STATE_BANNER.CREATE_BIG_BANNER:
                createBigBanner();
                state = STATE_BANNER.SLEEP;
                break;
            case STATE_BANNER.CREATE_SMALL_BANNER:
                createSmallBanner();
                state = STATE_BANNER.SLEEP;
                break;
            case STATE_BANNER.DESTROY_SMALL_BANNER:
                destroySmallBanner();
                state = STATE_BANNER.SLEEP;
                break;
            case STATE_BANNER.SLEEP:
                break;
        }
    }

    private void updateMove()
    {
        if (check)
        {
            if (current_distance < distanse)
            {
                SmallBanner.transform.Translate(new Vector3(Time.deltaTime * speed_move * direction.x, Time.deltaTime * speed_move * direction.y));
                current_distance += Time.deltaTime * speed_move;
            }
            else
            {
                // Snapping to next_position removes the overshoot of the last frame; flipping
                // direction makes the next slide go back the way it came.
                SmallBanner.transform.setLocalPosition(next_position.x, next_position.y, next_position.z);
                direction  = direction * -1;
                current_distance = 0;
                check = false;
            }
        }
    }

    private void createBigBanner()
    {
        Debug.Log("CreateBigBanner ");
        GameObject go;
        if (!DeviceManager.isScreenHD())
        {
            go = (GameObject)Resources.Load("Android/Banner/Normal/BigBanner", typeof(GameObject));
        }
        else
        {
            go = (GameObject)Resources.Load("Android/Banner/HD/BigBanner", typeof(GameObject));
        }
        // Init runs on the loaded prefab before Instantiate, so the instance is made from the
        // already-initialized prefab.
        go.GetComponent<BannerObject>().Init(current_banner, PromoBannerController.MODE_2x);
        BigBanner = Instantiate(go) as GameObject;
        BigBanner.transform.setLocalPosition(big_banner_position.x, big_banner_position.y, big_banner_position.z);
       
    }

    private void createSmallBanner()
    {
        // Only one small banner exists at a time; the old one is destroyed before the next is
        // made.
        if (SmallBanner != null)
            Destroy(SmallBanner);
        GameObject go;
        if (!DeviceManager.isScreenHD())
        {
            go =  (GameObject)Resources.Load("Android/Banner/Normal/SmallBanner", typeof(GameObject));
        }
        else
        {
            go =  (GameObject)Resources.Load("Android/Banner/HD/SmallBanner", typeof(GameObject));
        }
        go.GetComponent<BannerObject>().Init(current_banner, PromoBannerController.MODE_NONE);
        SmallBanner = Instantiate(go) as GameObject;
        SmallBanner.transform.setLocalPosition(next_position.x, next_position.y, next_position.z);
        // With the example values the target becomes (-400,-150,0), which is show_position.
        next_position += direction * distanse;
        check = true;
    }

    private void destroySmallBanner()
    {
        // Hiding keeps the same object and only sets the return target, e.g. back to (-400,-250,0)
        // after direction has flipped to down.
        next_position += direction * distanse;
        check = true;
    }

    public void changeBannerState(STATE_BANNER state, IBannerItem banner)
    {
        // Only the last request before the next Update is kept; a second call in the same frame
        // overwrites the first.
        this.state = state;
		current_banner = banner;
    }
}

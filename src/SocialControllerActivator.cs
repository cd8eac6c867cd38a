/*
 * Opens the social window when this object is tapped, after checking that the network is
 * reachable. A tap is handled only when no active or modal dialog is open and the game is in
 * common mode; it shows the wait texture and requests a check page. On success it spawns and
 * initialises the social window off to the side, sizes it for the screen, and after three seconds
 * moves it into view and hides the wait texture. On failure a dialog says a connection is needed
 * and hides the wait texture when it is confirmed.
 */
using UnityEngine;
using System.Collections;

public class SocialControllerActivator : Singleton<SocialController>
{
    void Start()
    {
        this.SetTapAction(OnTouch);
    }

    void OnTouch(Vector2 position)
    {
        //если в поле видимости камеры объект, имя которого равно имени данного
        if (U.MainCameraHitName(position) == this.name && !Utility.ExistActiveDialog && !Utility.ExistModalDialog && Utility.gm == GameMode.Common)
        {


            StartCoroutine(corCheckInternetConnect());
        }
    }

    private IEnumerator corCheckInternetConnect()
    {
        Utility.CreateWaitTexture();
        WWW www = new WWW("http://connection-check.example/index.php");
        
        yield return www;

        if (www.error == null)
        {
            GameObject AvatrsPrefab = (GameObject)Resources.Load("Social/SocialWindow", typeof(GameObject));

            // Spawned 5000 units to the left, so it stays out of view while Init runs and the wait
            // texture is shown.
            GameObject instance = (GameObject)Instantiate(AvatrsPrefab, new Vector3(-5000f, 0f, -35f), Quaternion.identity);
            instance.GetComponent<SocialWindowController>().Init();
            if (!DeviceManager.isScreenHD())
            {
                // Non-HD screens get the window at half size.
                instance.transform.localScale = Vector3.one * 0.5f;
            }
            else
            {
                instance.transform.localScale = Vector3.one;
            }

            yield return new WaitForSeconds(3f);
            instance.transform.position = new Vector3(0f, 0f, -35f);
            Utility.DestroyWaitTexture();
        }
        else
        {
            showFailWindow();
        }
    }

    void showFailWindow()
    {
        GameObject dialogPrefab = PrefabsHolder.GetTextInfoWindowPrefab();
        GameObject universalDialog = (GameObject)Instantiate(dialogPrefab, new Vector3(0f, 0f, -420f), Quaternion.identity);

        universalDialog.GetComponent<TextInfoWindow>().initWithText(Localizator.getText("static_need_connection"), () =>
        {

            {
                Utility.DestroyWaitTexture();
            }
        }
        );
        universalDialog.GetComponent<TextInfoWindow>().setButtonText("Ok");
    }


}

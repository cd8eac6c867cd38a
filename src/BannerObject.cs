/*
 * UI component for one clickable banner. Init copies the item's URL and id and puts one of its
 * textures on the sprite. A tap sends a statistics request, opens the banner URL and asks
 * PromoBannerController to drop this banner; objects that have a close button also destroy
 * themselves on a tap or on close.
 */
using UnityEngine;
using System.Collections;

public class BannerObject : MonoBehaviour
{
	 public SpriteBase icon;
        public UIButton button;
        public UIButton closeButton;


        public string bannerURL;
        public string bannerID;

        void OnEnable()
        {
            // closeButton is optional; only prefabs that have one get the close handler.
            button.SetValueChangedDelegate(onButton);
            if (closeButton != null)
                closeButton.SetValueChangedDelegate(onCloseButton);
        }

        /// <summary>
        /// Sizes the sprite and always uses the medium (1x) texture, whatever size is given.
        /// </summary>
        public void Init(IBannerItem item, int width, int height)
        {
            bannerURL = item.getWWW();
            bannerID = item.getID();
            setBannerParams(width, height);
            setBannerTexture(item.getTexture(PromoBannerController.MODE_1x));
        }

        public void Init(IBannerItem item, string mode)
        {
            bannerURL = item.getWWW();
            bannerID = item.getID();
            setBannerTexture(item.getTexture(mode));
        }

        private void setBannerParams(int width, int height)
        {
            this.icon.SetSize(width, height);
        }

        /// <summary>
        /// The UV rect covers the whole texture.
        /// </summary>
        public void setBannerTexture(Texture2D _bannerTexture)
        {
            Texture2D bannerTexture = _bannerTexture;
            // A new material is created on every call, with the texture as its main texture.
            Material material = new Material(Shader.Find("Sprite/Vertex Colored, Fast"));
            material.mainTexture = bannerTexture;
            this.icon.SetMaterial(material);
            this.icon.SetTexture(bannerTexture);
            this.icon.SetUVs(new Rect(0, 0, 1, 1));
        }

        public void onButton(IUIObject btn)
        {
            StartCoroutine(cor_sendStat());
            Application.OpenURL(bannerURL);
            // setDestroyBanner must come first, because DestroyBannerForClick removes the banner
            // by the id it records.
            PromoBannerController.getInstance().setDestroyBanner(bannerID);
            PromoBannerController.getInstance().DestroyBannerForClick();
            if (closeButton != null)
            {
                Destroy(this.gameObject);
                   
            }
               
        }

        public IEnumerator cor_sendStat()
        {
            string url = HelperWWW.CreateOutUrl(bannerID);
            WWW www = new WWW(url);
            yield return www;
            // The statistics endpoint is expected to answer with the plain text ok; anything else
            // is only logged.
            if (www.text != "ok")
            {
                Debug.LogError("ERROR: Server return - " + www.text);
            }
        }

        public void onCloseButton(IUIObject btn)
        {
            Destroy(this.gameObject);
        }
}

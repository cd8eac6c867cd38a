/*
 * Holds one promo banner's data parsed from XML: the image name, click URL, id, priority, three
 * interval values, and up to three textures keyed by PromoBannerController's mode strings. The
 * controller creates these items, fills their textures from Resources or from the Downloader, and
 * reads the intervals to schedule banners. BannerObject reads the URL, the id and one texture when
 * it shows the banner.
 */
using UnityEngine;

public class BannerItem : MonoBehaviour, IBannerItem {
	    private string nameImage; 
        private string bannerURL;
        private string bannerId;
        private int priority;
        
        /*
         * время показа и время скрытия маленького баннера
         */
        private int intervalN;
        /// <summary>
        /// PromoBannerController reads intervalN as the number of steps before the next big banner,
        /// intervalM as the seconds the small banner stays hidden, and intervalZ as the seconds it
        /// stays shown.
        /// </summary>
        private int intervalM;
        private int intervalZ;

        /// <summary>
        /// One texture slot per resolution mode; setTexture and getTexture pick the slot.
        /// </summary>
        private BannerTextures listTex;

        /// <summary>
        /// PromoBannerController.parseDocument uses this constructor; the image name is normalized
        /// and the texture set starts empty.
        /// </summary>
        public BannerItem(string nameImage, string bannerURL, string bannerId, int priority, int intervalN, int intervalM, int intervalZ)
        {
            this.nameImage = correctNameImage(nameImage);
            this.bannerURL = bannerURL;
            this.bannerId = bannerId;
            this.priority = priority;
            this.intervalN = intervalN;
            this.intervalM = intervalM;
            this.intervalZ = intervalZ;
            this.listTex = new BannerTextures();
        }
        /// <summary>
        /// Repeats the constructor's assignments and also replaces the texture set, so any textures
        /// stored before are dropped.
        /// </summary>
        public void Init(string nameImage, string bannerURL, string bannerId, int priority, int intervalN, int intervalM, int intervalZ)
        {
            this.nameImage = correctNameImage(nameImage);
            this.bannerURL = bannerURL;
            this.bannerId = bannerId;
            this.priority = priority;
            this.intervalN = intervalN;
            this.intervalM = intervalM;
            this.intervalZ = intervalZ;
            this.listTex = new BannerTextures();
        }
		
		/// <summary>
		/// MODE_NONE maps to small, MODE_1x to medium and MODE_2x to high; any other string stores
		/// nothing.
		/// </summary>
		public void setTexture(Texture2D tex, string mode)
        {
            if (mode == PromoBannerController.MODE_NONE)
                this.listTex.small = tex;
            else if (mode == PromoBannerController.MODE_1x)
                this.listTex.medium = tex;
            else if (mode == PromoBannerController.MODE_2x)
                this.listTex.high = tex;
        }

        public Texture2D getTexture(string mode)
        {
            if (mode == PromoBannerController.MODE_NONE)
                return this.listTex.small;
            else if (mode == PromoBannerController.MODE_1x)
                return this.listTex.medium;
            else if (mode == PromoBannerController.MODE_2x)
                return this.listTex.high;
            // Reached for any mode other than the three known suffixes.
            return null;
        }

        /// <summary>
        /// Turns backslashes into forward slashes, e.g. "banners\castle.png" becomes
        /// "banners/castle.png", before the name is used in Resources paths and image URLs; a null
        /// name throws.
        /// </summary>
        private string correctNameImage(string name)
        {
            return name.Replace('\\', '/');
        }
		
		 public string getNameImage()
        {
            return this.nameImage;
        }

        public string getWWW()
        {
            return this.bannerURL;
        }

        public string getID()
        {
            return this.bannerId;
        }

        public int getPriority()
        {
            return this.priority;
        }


        public int getIntervalN()
        {
            return this.intervalN;
        }

        public int getIntervalM()
        {
            return this.intervalM;
        }

        public int getIntervalZ()
        {
            return this.intervalZ;
        }
}

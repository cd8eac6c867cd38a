using UnityEngine;

/// <summary>
/// One promo banner (BannerItem): its id, image name, link, the three intervals that time the
/// small and big banners, and a texture per resolution mode (PromoBannerController.MODE_*).
/// </summary>
public interface IBannerItem
{
	string getID();
	string getNameImage();
	string getWWW();
	int getIntervalN();
	int getIntervalM();
	int getIntervalZ();
	void setTexture(Texture2D tex, string mode);
	Texture2D getTexture(string mode);
}

/*
 * Fills the attached UIScrollList with help text on the first Update only. Each HelpText entry
 * from the resource parser adds up to three items built from the prefab: title, subtitle and
 * content. An item is added only when its localized text is not empty, and character sizes scale
 * for HD screens.
 */
using UnityEngine;

public class ScrollListTest : MonoBehaviour 
{
	
	public GameObject prefab;
	public GameObject obj;
	private HelpText helpText;
	
	private int textSizeHD;
    /// <summary>
    /// Set after the first pass, so the list is built only once.
    /// </summary>
    private bool flag;
	
	// Update is called once per frame
	void Update ()
    {
        if (!flag)
        {
				UIScrollList	list = GetComponent<UIScrollList>();
					// textSizeHD is 2 on HD screens and 1 otherwise, and it is the multiplier k in
					// each size formula below.
					if (DeviceManager.isScreenHD())
					{
						textSizeHD = 2;	
					}
					else
					{
						textSizeHD = 1;	
					}
				for( int i=0; i<GS.resourceParser.HelpText.Count; i++){
					helpText = GS.resourceParser.HelpText[i];			
					if (Localizator.getText(helpText.Title) != string.Empty){
						obj = (GameObject)Instantiate(prefab);
						// The title size is (35 - 2k) * k, which gives 33 on standard screens and
						// 62 on HD.
						obj.gameObject.GetComponent<UIListItem>().spriteText.SetCharacterSize((35 - (textSizeHD*2))*textSizeHD);
						obj.gameObject.GetComponent<UIListItem>().spriteText.SetAlignment(SpriteText.Alignment_Type.Center);
						obj.gameObject.GetComponent<UIListItem>().spriteText.lineSpacing = 2;          
						// A newline is appended to each item's localized text.
						obj.gameObject.GetComponent<UIListItem>().spriteText.Text = Localizator.getText(helpText.Title)+"\n";
						list.AddItem(obj);
					}
					if (Localizator.getText(helpText.Subtitle) != string.Empty){
						obj = (GameObject)Instantiate(prefab);
						// The subtitle size works out to 28 on standard screens and 52 on HD.
						obj.gameObject.GetComponent<UIListItem>().spriteText.SetCharacterSize((30 - (textSizeHD*2))*textSizeHD);
						obj.gameObject.GetComponent<UIListItem>().spriteText.Text = Localizator.getText(helpText.Subtitle)+"\n";
						list.AddItem(obj);
					}
					if (Localizator.getText(helpText.Content) != string.Empty){
						obj = (GameObject)Instantiate(prefab);
						// The content size is 23, or 42 on HD, and its maximum width of 700 is
						// doubled to 1400 on HD.
						obj.gameObject.GetComponent<UIListItem>().spriteText.SetCharacterSize((25 - (textSizeHD*2))*textSizeHD);
						if (DeviceManager.isScreenHD())
						{
							obj.gameObject.GetComponent<UIListItem>().spriteText.maxWidth = 1400; 	
						}
						else
						{
							obj.gameObject.GetComponent<UIListItem>().spriteText.maxWidth = 700; 	
						}
						obj.gameObject.GetComponent<UIListItem>().spriteText.Text =Localizator.getText(helpText.Content)+"\n";
						list.AddItem(obj);
					}
				}
			flag = true;
        }
    }
}

/*
 * Fills the three labels with localized story texts in Start. It then applies TextManager's font
 * to each label.
 */
using UnityEngine;

public class Story10_2 : MonoBehaviour 
{
    public UILabel Label1;
    public UILabel Label2;
    public UILabel Label3;
    // Use this for initialization
    void Start () 
    {
        Label1.text = HDTextLanguage.TextManager.instance.GetText("StoryPopup_Story10_2_1");
        Label2.text = HDTextLanguage.TextManager.instance.GetText("StoryPopup_Story10_2_2");
        Label3.text = HDTextLanguage.TextManager.instance.GetText("StoryPopup_Story10_2_3");
        HDTextLanguage.TextManager.instance.SetFont(Label1);
        HDTextLanguage.TextManager.instance.SetFont(Label2);
        HDTextLanguage.TextManager.instance.SetFont(Label3);
	}
	
	// Update is called once per frame
	void Update () 
    {
	
	}
}

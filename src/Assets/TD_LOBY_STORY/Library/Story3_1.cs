/*
 * Fills six labels in Start with localized story texts, then applies TextManager's font to each
 * label.
 */
using UnityEngine;

public class Story3_1 : MonoBehaviour 
{
    public UILabel Label1;
    public UILabel Label2;
    public UILabel Label3;
    public UILabel Label4;
    public UILabel Label5;
    public UILabel Label6;
    // Use this for initialization
    void Start () 
    {
        Label1.text = HDTextLanguage.TextManager.instance.GetText("StoryPopup_Story3_1_1");
        // Label2 reuses a key from the Story2_1 text set instead of a Story3_1 key. Changing that
        // text changes both story screens.
        Label2.text = HDTextLanguage.TextManager.instance.GetText("StoryPopup_Story2_1_3");
        Label3.text = HDTextLanguage.TextManager.instance.GetText("StoryPopup_Story3_1_2");
        Label4.text = HDTextLanguage.TextManager.instance.GetText("StoryPopup_Story3_1_3");
        Label5.text = HDTextLanguage.TextManager.instance.GetText("StoryPopup_Story3_1_4");
        Label6.text = HDTextLanguage.TextManager.instance.GetText("StoryPopup_Story3_1_5");
        HDTextLanguage.TextManager.instance.SetFont(Label1);
        HDTextLanguage.TextManager.instance.SetFont(Label2);
        HDTextLanguage.TextManager.instance.SetFont(Label3);
        HDTextLanguage.TextManager.instance.SetFont(Label4);
        HDTextLanguage.TextManager.instance.SetFont(Label5);
        HDTextLanguage.TextManager.instance.SetFont(Label6);
    }
	
	// Update is called once per frame
	void Update () 
    {
	
	}
}

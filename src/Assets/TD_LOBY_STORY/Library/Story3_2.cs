/*
 * Fills ten labels in Start with localized story texts, then applies TextManager's font to each
 * label. Several labels share texts: Label2 joins two texts on separate lines, and two other
 * labels repeat the second of those.
 */
using UnityEngine;

public class Story3_2 : MonoBehaviour 
{
    public UILabel Label1;
    public UILabel Label2;
    public UILabel Label2_1;
    public UILabel Label2_2;
    public UILabel Label3;
    public UILabel Label4;
    public UILabel Label5;
    public UILabel Label6;
    public UILabel Label7;
    public UILabel Label8;
    // Use this for initialization
    void Start () 
    {
        Label1.text = HDTextLanguage.TextManager.instance.GetText("StoryPopup_Story3_2_1");
        // Label2 shows the second and third Story3_2 texts joined by a newline. The third text
        // alone also goes to Label2_1 and Label2_2.
        Label2.text = HDTextLanguage.TextManager.instance.GetText("StoryPopup_Story3_2_2") + "\n" + HDTextLanguage.TextManager.instance.GetText("StoryPopup_Story3_2_3");
        Label2_1.text = HDTextLanguage.TextManager.instance.GetText("StoryPopup_Story3_2_3");
        Label2_2.text = HDTextLanguage.TextManager.instance.GetText("StoryPopup_Story3_2_3");
        // Label3 takes its text from the Story2_1 key set, so it matches the corresponding label
        // in Story3_1.
        Label3.text = HDTextLanguage.TextManager.instance.GetText("StoryPopup_Story2_1_3");
        Label4.text = HDTextLanguage.TextManager.instance.GetText("StoryPopup_Story3_2_4");
        Label5.text = HDTextLanguage.TextManager.instance.GetText("StoryPopup_Story3_2_5");
        Label6.text = HDTextLanguage.TextManager.instance.GetText("StoryPopup_Story3_2_6");
        Label7.text = HDTextLanguage.TextManager.instance.GetText("StoryPopup_Story3_2_7");
        Label8.text = HDTextLanguage.TextManager.instance.GetText("StoryPopup_Story3_2_8");
        HDTextLanguage.TextManager.instance.SetFont(Label1);
        HDTextLanguage.TextManager.instance.SetFont(Label2);
        HDTextLanguage.TextManager.instance.SetFont(Label2_1);
        HDTextLanguage.TextManager.instance.SetFont(Label2_2);
        HDTextLanguage.TextManager.instance.SetFont(Label3);
        HDTextLanguage.TextManager.instance.SetFont(Label4);
        HDTextLanguage.TextManager.instance.SetFont(Label5);
        HDTextLanguage.TextManager.instance.SetFont(Label6);
        HDTextLanguage.TextManager.instance.SetFont(Label7);
        HDTextLanguage.TextManager.instance.SetFont(Label8);
    }
	
	// Update is called once per frame
	void Update () 
    {
	
	}
}

/*
 * Fills the five prologue labels once, in Start. Four labels get localized texts from TextManager
 * and one gets a fixed string. Each label's font is set after its text is assigned.
 */
using UnityEngine;

public class Story1 : MonoBehaviour 
{
    public UILabel Label1;
    public UILabel Label2;
    public UILabel Label3;
    public UILabel Label4;
    public UILabel Label5;
    // Use this for initialization
    void Start () 
    {
        Label1.text = HDTextLanguage.TextManager.instance.GetText("StoryPopup_Prologue1");
        Label2.text = HDTextLanguage.TextManager.instance.GetText("StoryPopup_Prologue2");
        Label3.text = HDTextLanguage.TextManager.instance.GetText("StoryPopup_Prologue3");
        // Label4 gets a literal string rather than a localized key, so it is the same in every
        // language.
        Label4.text = "!!!";
        Label5.text = HDTextLanguage.TextManager.instance.GetText("StoryPopup_Prologue4");
        HDTextLanguage.TextManager.instance.SetFont(Label1);
        HDTextLanguage.TextManager.instance.SetFont(Label2);
        HDTextLanguage.TextManager.instance.SetFont(Label3);
        HDTextLanguage.TextManager.instance.SetFont(Label4);
        HDTextLanguage.TextManager.instance.SetFont(Label5);
    }
	
	// Update is called once per frame
	void Update () 
    {
	
	}
}

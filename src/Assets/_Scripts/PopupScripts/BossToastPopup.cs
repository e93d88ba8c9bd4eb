/*
 * A short floating notice shown during a boss run. StartPopup sets both texts. UpdatePopup then
 * raises the notice, makes the text alpha follow the background sprite, fades it out and destroys
 * the object.
 */
using UnityEngine;

public class BossToastPopup : DormeBex.PopupBase 
{
	public	UILabel			TextLabel1;
	public	UILabel			TextLabel2;
	
	private float			DeleteTime		= 0f;

	
	protected override void InitializePopup()
	{
		m_MeObject			= this.gameObject;
		
		m_TweenPosition		= this.GetComponentInChildren<TweenPosition>();
		m_TweenRotation		= this.GetComponentInChildren<TweenRotation>();
		m_TweenScale		= this.GetComponentInChildren<TweenScale>();
		m_TweenAlpha		= this.GetComponentInChildren<TweenAlpha>();
		
		m_Panel				= this.GetComponent<UIPanel>();
		
		BackgroundObject	= transform.FindChild("BackgroundPanel").gameObject;
		
		SetAppearAnimationType(DefineEnum.PopupAnimationType.BossToast);



		HDTextLanguage.TextManager.instance.SetFont(TextLabel1);
		HDTextLanguage.TextManager.instance.SetFont(TextLabel2);
	}
	
	protected override void StartPopup()
	{
		TextLabel1.text	= HDTextLanguage.TextManager.instance.GetText("BossIngame_LevelUpText");
		TextLabel2.text	= HDTextLanguage.TextManager.instance.GetText("BossIngame_RewardUpText");
	}
	
	protected override void EnablePopup()
	{
	}
	
	protected override void DisablePopup()
	{
	}
	
	protected override void UpdatePopup()
	{
		// The timer and the rise both advance by Time.fixedDeltaTime on each update, not by the
		// frame time. The rise is 40 units for each second counted this way.
		DeleteTime += Time.fixedDeltaTime;

		// 위치 보정
		this.transform.localPosition	= new Vector3(this.transform.localPosition.x,
			this.transform.localPosition.y + (40f * Time.fixedDeltaTime),
			this.transform.localPosition.z);

		TextLabel1.alpha				= BackgroudnSprite.alpha;
		TextLabel2.alpha				= BackgroudnSprite.alpha;

		if(DeleteTime >= 1f)
		{
			// After one second the background fades over 0.3 seconds. At a DeleteTime of 1.15 its
			// alpha is 0.5, and at 1.3 the object is destroyed. The labels copy the alpha set on
			// the previous update.
			float remainRatio	= (DeleteTime - 1f) / 0.3f;
			BackgroudnSprite.alpha = 1f - 1f * remainRatio;

			if(remainRatio >= 1f)
			{
				BackgroudnSprite.alpha = 0f;
				TextLabel1.alpha	= 0f;
				TextLabel2.alpha	= 0f;

				Destroy(gameObject);
			}
		}
	}
	
	protected override void LateUpdatePopup()
	{
	}
}

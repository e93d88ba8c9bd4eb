/*
 * Animates a button's scale when it is pressed and clicked, and repeats an upgrade on the parent
 * cell while the button is held. OnPress and OnClick set the shared state fields. One
 * ButtonProcess coroutine reads those fields each frame and drives the scale. PressUpgrade runs
 * beside it and stops once the press ends.
 */
using UnityEngine;
using System.Collections;

public class StatUpButtonAnim : MonoBehaviour {

	enum eButtonState {
		None,
		Press,
		DragOut,
		DragOver,
		Click,
		Max
	}

	enum eFade {
		None,
		FadeIn,
		FadeOut
	}

	private eButtonState eState = eButtonState.None;
	private eFade eFadeState = eFade.None;

	private bool ButtonProcessFlag = false;
	
	private Transform buttonTransform;
	
	private float m_fAnimationTime = 0.0f;
	
	/// <summary>
	/// Number of ButtonProcess coroutines still running. It goes up when one starts and down when
	/// its loop exits.
	/// </summary>
	private int Count = 0;

	private bool PressUpgradeFlag = false;

	private float m_fBackupButtonSize = 0.0f;
	
	public CharacterCellObject parentObject;
	
	// Use this for initialization
	void Start () {
		buttonTransform = gameObject.transform;
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	/// <summary>
	/// Each frame, adds Time.fixedDeltaTime to the animation clock and scales the button for the
	/// current state. It loops until ButtonProcessFlag is cleared.
	/// </summary>
	private IEnumerator ButtonProcess() {
		float fSizePercent = 0.0f;
		float fSize = 1.0f;

		while(ButtonProcessFlag)
		{
			m_fAnimationTime += Time.fixedDeltaTime;
			
			switch(eState)
			{
			case eButtonState.Press:
				// The press shrinks the button linearly over 0.05 s. At 0.025 s the percent is
				// 0.5, so the size is 1 - 0.035 = 0.965, and it holds at 0.93.
				fSizePercent = m_fAnimationTime / 0.05f;
				if( fSizePercent >= 1.0f )
					fSizePercent = 1.0f;
				
				fSize = 1.0f - ( 0.07f * fSizePercent );
				buttonTransform.transform.localScale = new Vector3(fSize, fSize, 0.0f);
				
				if( m_fAnimationTime >= 0.05f )
				{
					buttonTransform.transform.localScale = new Vector3(0.93f, 0.93f, 0.0f);
				}
				break;
			case eButtonState.DragOut:

				break;
			case eButtonState.Click:
			{
				switch(eFadeState)
				{
				case eFade.FadeIn:
				{
					// Grows from the scale saved by OnClick up to 1.05 over 0.08 s. From 0.93 the
					// gap is 0.12, so at 0.04 s the size is 0.99.
					float gab = 1.05f - m_fBackupButtonSize;
					fSizePercent = m_fAnimationTime / 0.08f;
					if( fSizePercent >= 1.0f )
						fSizePercent = 1.0f;
					
					fSize = m_fBackupButtonSize + ( gab * fSizePercent );
					buttonTransform.transform.localScale = new Vector3(fSize, fSize, 0.0f);
					
					if( m_fAnimationTime >= 0.08f )
					{
						buttonTransform.transform.localScale = new Vector3(1.05f, 1.05f, 0.0f);
						eFadeState = eFade.FadeOut;
						m_fAnimationTime = 0.0f;
					}
				}
					break;
				case eFade.FadeOut:
				{
					fSizePercent = m_fAnimationTime / 0.05f;
					if( fSizePercent >= 1.0f )
						fSizePercent = 1.0f;
					
					fSize = 1.05f - ( 0.05f * fSizePercent );
					buttonTransform.transform.localScale = new Vector3(fSize, fSize, 0.0f);
					
					if( m_fAnimationTime >= 0.05f )
					{
						buttonTransform.transform.localScale = new Vector3(1.0f, 1.0f, 0.0f);
						eFadeState = eFade.None;
						m_fAnimationTime = 0.0f;
						// The click animation ends here after settling back to 1.0, and the loop
						// exits on its next check.
						ButtonProcessFlag = false;
						eState = eButtonState.None;
					}
				}
					break;
				}
			}
				break;
			}
			
			yield return null;
		}

		// Whatever the reason the loop ended, the button is left at normal scale with all state
		// cleared.
		Count--;
		
		buttonTransform.transform.localScale = new Vector3(1.0f, 1.0f, 0.0f);
		eFadeState = eFade.None;
		m_fAnimationTime = 0.0f;
		ButtonProcessFlag = false;
		eState = eButtonState.None;
	}
	
	void OnPress(bool isPressed) {
		PressUpgradeFlag = isPressed;
		
		// A new press starts an animation only from the idle state. A release resets the scale at
		// once and clears the flag that ends the running loop.
		if(isPressed && eState == eButtonState.None)
		{
			m_fAnimationTime = 0.0f;
			ButtonProcessFlag = true;
			
			StartCoroutine(ButtonProcess());
			Count++;
			
			eState = eButtonState.Press;

			if(isPressed)
			{
				StartCoroutine(PressUpgrade());
			}
		}
		else if(isPressed == false)
		{
			buttonTransform.transform.localScale = new Vector3(1.0f, 1.0f, 0.0f);
			eFadeState = eFade.None;
			m_fAnimationTime = 0.0f;
			ButtonProcessFlag = false;
			eState = eButtonState.None;
		}
	}
	
	
	/// <summary>
	/// Only works once mHighRevivalWave is at least 6. After a 0.5 s hold it calls
	/// UpgradeButtonClick every 0.1 s, so one call has fired by 0.6 s.
	/// </summary>
	IEnumerator PressUpgrade()
	{
		float pressTime = 0.0f;
		float pressDelayTime = 0.0f;

		if(DataManager.instance.mHighRevivalWave < 6)
			yield break;
		
		while (PressUpgradeFlag)
		{
			pressTime += Time.fixedDeltaTime;

			if(pressTime >= 0.5f)
			{
				pressDelayTime += Time.fixedDeltaTime;
				
				if(pressDelayTime >= 0.1f)
				{
					pressDelayTime = 0.0f;
					
					parentObject.UpgradeButtonClick();
				}
				
			}
			
			yield return null;
		}		
	}
	
	void OnClick() {
		
		eState = eButtonState.Click;
		eFadeState = eFade.FadeIn;
		m_fAnimationTime = 0.0f;
		
		m_fBackupButtonSize = buttonTransform.transform.localScale.x;
		
		// A release clears the flag but leaves Count at 1 until that loop exits. Setting the flag
		// again keeps that loop running into the click animation instead of starting a second one.
		if(!ButtonProcessFlag && Count == 0)
		{
			ButtonProcessFlag = true;
			
			StartCoroutine(ButtonProcess());
			Count++;
		}
		else
			ButtonProcessFlag = true;
	}
	
	void OnDragOut() {
		eState = eButtonState.DragOut;
		m_fAnimationTime = 0.0f;
		
		buttonTransform.transform.localScale = new Vector3(1.0f, 1.0f, 0.0f);
	}
	
	void OnDragOver() {
		// Dragging back onto the button restarts the shrink only if it had been dragged out.
		if(eState == eButtonState.DragOut)
		{
			m_fAnimationTime = 0.0f;
			eState = eButtonState.Press;
		}
	}
}

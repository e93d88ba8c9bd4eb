/*
 * Provides the base for popups: it opens and closes them with NGUI tweens chosen by ePopupAniType
 * and forwards Unity lifecycle events to virtual hooks that subclasses override. Awake sets the
 * default animation type and then calls InitializePopup. LateUpdate waits until m_bSettingComplete
 * is set elsewhere, then plays the opening tween once and runs OpenCeremony, which re-enables
 * popup touch on PopupManager when the wait ends. Closing plays the same tweens in reverse, waits
 * for their duration, and then either asks PopupManager to delete m_MeObject or only sets a
 * completion flag.
 */
using UnityEngine;
using System.Collections;
using DefineEnum;

namespace DormeBex
{
	public class PopupBase : MonoBehaviour{
		public DefineEnum.PopupAnimationType ePopupAniType;
		public DefineEnum.PopupType ePopupType;

		public TweenPosition m_TweenPosition;
		public TweenRotation m_TweenRotation;
		public TweenScale m_TweenScale;
		public TweenAlpha m_TweenAlpha;
		public UIPanel m_Panel;

		public GameObject m_MeObject;
		public GameObject BackgroundObject;
		public UISprite BackgroudnSprite;

		/// <summary>
		/// Ensures that the opening animation starts only once, even though LateUpdate checks every
		/// frame.
		/// </summary>
		public bool m_bShowInit;
		/// <summary>
		/// Set outside this class; the opening animation starts on the first LateUpdate after it
		/// becomes true.
		/// </summary>
		public bool m_bSettingComplete;
		/// <summary>
		/// Set when the close wait in DeletePossible or DeleteAfterPopup ends; nothing in this
		/// class resets it.
		/// </summary>
		public bool m_bDeletePossibleFlag;
		public bool m_bKeepCompleteFlag;

		public int PopupCreateNumber;

		public delegate void CloseDelegate();
		public delegate void OpenDelegate();
		/// <summary>
		/// DeleteDelegate is invoked only by AndroidBackKeyPopup. OpenAfterDelegate is invoked only
		/// for Scale2, after the opening wait.
		/// </summary>
		public CloseDelegate DeleteDelegate = null;
		public OpenDelegate OpenAfterDelegate = null;

		protected virtual void UpdatePopup () { }
		protected virtual void LateUpdatePopup () {}
		protected virtual void InitializePopup() {}
		protected virtual void EnablePopup() {}
		protected virtual void DisablePopup() {}
		protected virtual void StartPopup() {}
		protected virtual void CreateInit(){}

		/// <summary>
		/// The type is reset before InitializePopup runs, so a subclass must choose its animation
		/// type inside that hook for the choice to survive.
		/// </summary>
		void Awake() 		{
			ePopupAniType = PopupAnimationType.UpDown;
			InitializePopup ();
		}

		void Start() {
			StartPopup ();
		}

		void LateUpdate()
		{
			if (!m_bShowInit)
			{
				if (m_bSettingComplete)
				{
					AnimationPlay( true);
					m_bShowInit = true;
					StartCoroutine( OpenCeremony());
				}
			}
			LateUpdatePopup ();
		}

		void Update()
		{
			UpdatePopup();
		}

		void OnEnable()
		{
			EnablePopup();
		}

		void OnDisable()
		{
			DisablePopup();
		}

		//팝업 타입 지정
        public void SetAppearAnimationType(DefineEnum.PopupAnimationType type)
		{
			ePopupAniType = type;
		}

		// 되돌아가기
		public void ClosePopup()
		{
			AnimationPlay (false);
			StartCoroutine( DeletePossible());
		}

		// 안드로이드 뒤로가기 버튼
		public void AndroidBackKeyPopup()
		{
			if (DeleteDelegate != null)
				DeleteDelegate ();
			AnimationPlay(false);
			StartCoroutine( DeletePossible());
		}

		// 닫고 팝업을 유지
		public void KeepAndDeletePopup (bool isDelete = true)
		{
			AnimationPlay (false);
			if (isDelete)
				StartCoroutine (DeleteAfterPopup ());
			else
				StartCoroutine (KeepAfterPopup ());

		}

		/// <summary>
		/// Adds Time.fixedDeltaTime once per rendered frame, so the wait counts frames. With a 0.3
		/// duration and a step of 0.02, it runs 15 frames before deletion is requested.
		/// </summary>
		IEnumerator DeletePossible()
		{			
			PopupManager.instance.DeleteBackgroundAnimation();

			float time = 0f;
			while(time < AnimationPlayTime())
			{
				time += Time.fixedDeltaTime;
				yield return null;
			}


			m_bDeletePossibleFlag = true;
			PopupManager.instance.DeletePopup(m_MeObject);
		}

		IEnumerator DeleteAfterPopup()
		{
			float time = 0f;
			while(time < AnimationPlayTime())
			{
				time += Time.fixedDeltaTime;
				yield return null;
			}
			m_bDeletePossibleFlag = true;

		}

		IEnumerator KeepAfterPopup()
		{
			float time = 0f;
			while(time < AnimationPlayTime())
			{
				time += Time.fixedDeltaTime;
				yield return null;
			}
			m_bKeepCompleteFlag = true;
		}

		// Animation 실행 coroutine
		IEnumerator OpenCeremony()
		{
			float time = 0f;

			// Shows the background sprite fully transparent at the start of opening.
			if (BackgroudnSprite != null) {
		      BackgroudnSprite.gameObject.SetActive (true);
		      BackgroudnSprite.alpha = 0f;
		  }

			// Waits for the duration of the tween that AnimationPlay started for this type. For a
			// type with no case, execution goes straight to re-enabling touch.
			switch(ePopupAniType)
			{
			case PopupAnimationType.UpDown:
				while(time < m_TweenPosition.duration)
				{
					time += Time.fixedDeltaTime;
					yield return null;
				}

				break;

			case PopupAnimationType.DownUp:

				while(time < m_TweenPosition.duration)
				{
					time += Time.fixedDeltaTime;
					yield return null;
				}
				break;

			case PopupAnimationType.Scale1:

				while(time < m_TweenScale.duration)
				{
					time += Time.fixedDeltaTime;
					yield return null;
				}
				break;

			case PopupAnimationType.Scale2:

				while(time < m_TweenScale.duration)
				{
					time += Time.fixedDeltaTime;
					yield return null;
				}
				if(OpenAfterDelegate != null)
				{
					OpenAfterDelegate();
				}
				break;

			case PopupAnimationType.Left:
				while(time < m_TweenPosition.duration)
				{
					time += Time.fixedDeltaTime;
					yield return null;
				}
				break;

			case PopupAnimationType.Toast:
			case PopupAnimationType.BossToast:
				while(time < m_TweenAlpha.duration)
				{
					time += Time.fixedDeltaTime;
					yield return null;
				}
				break;

			}

			// Lets the popup accept touches again once the opening wait is over.
			PopupManager.instance.PopupUseTouchImpossible = false;
		}

		/// <summary>
		/// Returns the duration of the tween that drives the current type, or 0 for a type with no
		/// case, in which case close waits end without any frames passing.
		/// </summary>
		private float AnimationPlayTime()
		{
			switch(ePopupAniType)
			{
			case PopupAnimationType.UpDown:
				return m_TweenPosition.duration;

			case PopupAnimationType.DownUp:
				return m_TweenPosition.duration;

			case PopupAnimationType.Scale1:
				return m_TweenScale.duration;

			case PopupAnimationType.Scale2:
				return m_TweenScale.duration;

			case PopupAnimationType.Left:
				return m_TweenPosition.duration;

			case PopupAnimationType.Toast:
			case PopupAnimationType.BossToast:
				return m_TweenAlpha.duration;
			}

			return 0f;
		}
		// 닫기 타입에 따른 플레그 실행. 
		private void AnimationPlay(bool forward)
		{
			// Scale2 drives both scale and alpha; other types drive one tween each. A type with no
			// case plays nothing.
			switch(ePopupAniType)
			{
			case PopupAnimationType.UpDown:

				m_TweenPosition.Play(forward);

				break;

			case PopupAnimationType.DownUp:

				m_TweenPosition.Play(forward);

				break;

			case PopupAnimationType.Scale1:

				m_TweenScale.Play(forward);

				break;

			case PopupAnimationType.Scale2:

				m_TweenScale.Play(forward);
				m_TweenAlpha.Play(forward);
				break;
			
			case PopupAnimationType.Left:
				m_TweenPosition.Play(forward);
				break;

			case PopupAnimationType.Toast:
			case PopupAnimationType.BossToast:
				m_TweenAlpha.Play(forward);
				break;
			}
		}

		// Create하고 Open Ceremony
		public void PopupAnimationTypeSetting()
		{
			switch(ePopupAniType)
			{
			case PopupAnimationType.UpDown:
				transform.localPosition = new Vector3(0f, 800f, 0f);
				m_TweenPosition.from = new Vector3(0f, 0f, 0f);
				m_TweenPosition.to = new Vector3(0f, -800f, 0f);
				m_TweenPosition.duration =0.3f;
				break;

			case PopupAnimationType.DownUp:
				transform.localPosition = new Vector3(0f, -800f, 0f);
				m_TweenPosition.from = new Vector3(0f, 0f, 0f);
				m_TweenPosition.to = new Vector3(0f, 800f, 0f);
				break;

			case PopupAnimationType.Scale1:
				transform.localPosition = new Vector3(0f, 0f, 0f);
				m_TweenScale.from = new Vector3(0f, 0f, 0f);
				m_TweenScale.to = new Vector3(1f, 1f, 1f);
				m_TweenScale.duration = 0.3f;
				break;

			case PopupAnimationType.Scale2:
				transform.localPosition = new Vector3(0f, 0f, 0f);
				m_TweenScale.from = new Vector3(0f, 0f, 0f);
				m_TweenScale.to = new Vector3(1f, 1f, 1f);
				m_TweenScale.duration = 0.3f;
				m_TweenAlpha.from = 0f;
				m_TweenAlpha.to = 1f;
				m_TweenAlpha.duration = 0.3f;
				break;

			case PopupAnimationType.Left:
				// 우측끝에서 시작해서 중앙으로
				transform.localPosition = new Vector3(720f, 0f, 0f);
				m_TweenPosition.from = new Vector3(0f, 0f, 0f);
				m_TweenPosition.to = new Vector3(-720f, 0f, 0f);
				m_TweenPosition.duration = 0.3f;
				break;

			case PopupAnimationType.Toast:
				transform.localPosition = new Vector3(0f, 0f, 0f);
				m_TweenAlpha.from = 0f;
				m_TweenAlpha.to = 0.733f;
				m_TweenAlpha.duration = 0.3f;
				break;

			case PopupAnimationType.BossToast:
				transform.localPosition = new Vector3(0f, 0f, 0f);
				m_TweenAlpha.from = 0f;
				m_TweenAlpha.to = 1.000f;
				m_TweenAlpha.duration = 0.3f;
				break;
			}
		}

		/// <summary>
		/// Public entry point for the protected CreateInit hook, so code outside the class
		/// hierarchy can trigger a subclass's creation setup.
		/// </summary>
		public void CreateInitialize()
		{
			CreateInit ();
		}

	}
}

/*
 * UIButton subclass that adds a press-and-click scale animation driven by one coroutine. OnInit
 * makes sure a widget and a box collider exist. A press from the idle state starts ButtonProcess,
 * which shrinks the button to 0.93 over 0.05 of accumulated time. A click switches to the Click
 * state, growing from the scale at the moment of the click to 1.05 over 0.08, then settling to 1.0
 * over 0.05. Release and drag-out snap the scale back to 1. Count tracks how many animation
 * coroutines are alive, so a click can reuse one that is still running instead of starting a
 * second.
 */
using UnityEngine;
using System.Collections;
namespace HDViewController
{
    [ExecuteInEditMode]
    public class HDButton : UIButton 
    {
        private enum eButtonState
        {
            None = 0,
            Press,
            DragOut,
            DragOver,
            Click,
            Max,
        }

        private enum eFade
        {
            None = 0,
            FadeIn,
            FadeOut
        }

        eButtonState eState = eButtonState.None;
        eFade eFadeState = eFade.None;
        /// <summary>
        /// Keeps ButtonProcess looping; clearing it ends the coroutine at its next frame, after
        /// which it resets all state.
        /// </summary>
        bool ButtonProcessFlag = false;
        Transform buttonTransform;
        float m_fAnimationTime = 0;
        /// <summary>
        /// Scale x captured at click time, used as the starting size of the FadeIn growth.
        /// </summary>
        float m_fBackupButtonSize = 0;
        /// <summary>
        /// Number of ButtonProcess coroutines started and not yet finished.
        /// </summary>
        int Count = 0;

        /// <summary>
        /// A UISprite is added when there is no widget, so the autoResizeBoxCollider line below has
        /// a widget to set; the collider is added for the same reason.
        /// </summary>
        protected override void OnInit()
        {
            buttonTransform = gameObject.transform;
            if (GetComponent<UIWidget>() == null)
            {
                gameObject.AddComponent<UISprite>();
            }
            if(GetComponent<BoxCollider>() == null)
            {
                gameObject.AddComponent<BoxCollider>();
            }
            GetComponent<UIWidget>().autoResizeBoxCollider = true;
            base.OnInit();
        }

        /// <summary>
        /// Time advances by Time.fixedDeltaTime on each frame the coroutine yields. Press example:
        /// at 0.025 the percent is 0.5 and the size is 1 - 0.07 × 0.5 = 0.965. FadeIn example: from
        /// 0.93 the gap is 0.12, so at 0.04 the size is 0.99.
        /// </summary>
        IEnumerator ButtonProcess()
        {
            float fSizePercent = 0f;
            float fSize = 1.0f;
            while (ButtonProcessFlag)
            {
                m_fAnimationTime += Time.fixedDeltaTime;

                switch (eState)
                {
                    case eButtonState.Press:
                        fSizePercent = m_fAnimationTime / 0.05f;
                        fSizePercent = fSizePercent >= 1.0f ? 1.0f : fSizePercent;
                        fSize = 1f - (7f / 100f) * fSizePercent;
                        buttonTransform.localScale = new Vector3(fSize, fSize, 0f);

                        if (m_fAnimationTime >= 0.05f)
                        {
                            buttonTransform.localScale = new Vector3(.93f, .93f, 0f);
                        }
                        break;

                    case eButtonState.DragOut:
                        break;

                    case eButtonState.Click:
                        switch (eFadeState)
                        {
                            case eFade.FadeIn:
                                float gab = 1.05f - m_fBackupButtonSize;
                                fSizePercent = m_fAnimationTime / 0.08f;
                                fSizePercent = fSizePercent >= 1.0f ? 1.0f : fSizePercent;
                                fSize = m_fBackupButtonSize + (gab) * fSizePercent;
                                buttonTransform.localScale = new Vector3(fSize, fSize, 0f);

                                if (m_fAnimationTime >= 0.08f)
                                {
                                    buttonTransform.localScale = new Vector3(1.05f, 1.05f, 0f);
                                    eFadeState = eFade.FadeOut;
                                    m_fAnimationTime = 0f;
                                }
                                break;

                            case eFade.FadeOut:
                                fSizePercent = m_fAnimationTime / 0.05f;
                                fSizePercent = fSizePercent >= 1.0f ? 1.0f : fSizePercent;
                                fSize = 1.05f - (5f / 100f) * fSizePercent;
                                buttonTransform.localScale = new Vector3(fSize, fSize, 0f);

                                if (m_fAnimationTime >= 0.05f)
                                {
                                    buttonTransform.localScale = new Vector3(1f, 1f, 0f);
                                    eFadeState = eFade.None;
                                    m_fAnimationTime = 0f;
                                    ButtonProcessFlag = false;
                                    eState = eButtonState.None;
                                }
                                break;
                        }
                        break;
                }

                yield return null;
            }
            // Runs however the loop ended, whether FadeOut finished or a release cleared the flag,
            // so Count always drops and the button returns to rest.
            Count--;
            buttonTransform.localScale = new Vector3(1f, 1f, 0f);
            eFadeState = eFade.None;
            m_fAnimationTime = 0f;
            ButtonProcessFlag = false;
            eState = eButtonState.None;
        }

        /// <summary>
        /// The transform is re-fetched in case a press arrives before OnInit has cached it. A press
        /// starts the animation only from the idle state. A release resets everything at once and
        /// clears the flag so the coroutine stops next frame.
        /// </summary>
        protected override void OnPress(bool isPressed) {
            if (buttonTransform == null)
            {
                buttonTransform = gameObject.transform;
            }
            base.OnPress(isPressed);
            if (!enabled)
                return;
            if (isPressed && eState == eButtonState.None)
            {
                m_fAnimationTime = 0f;
                ButtonProcessFlag = true;
                StartCoroutine(ButtonProcess());
                Count++;
                eState = eButtonState.Press;
            }
            else if (!isPressed)
            {
                buttonTransform.localScale = new Vector3(1f, 1f, 0f);
                eFadeState = eFade.None;
                m_fAnimationTime = 0f;
                ButtonProcessFlag = false;
                eState = eButtonState.None;
            }
        }

        protected override void OnClick()
        {
            base.OnClick();
            if (!enabled)
                return;
            eState = eButtonState.Click;
            eFadeState = eFade.FadeIn;
            m_fAnimationTime = 0f;
            m_fBackupButtonSize = buttonTransform.localScale.x;

            // A release just before the click clears the flag, but its coroutine stays alive with
            // Count at 1 until the next frame. Setting the flag again keeps that coroutine running
            // into the Click animation, and a new one starts only when none is alive.
            if (!ButtonProcessFlag && Count == 0)
            {
                ButtonProcessFlag = true;
                StartCoroutine(ButtonProcess());
                Count++;
            }
            else
            {
                ButtonProcessFlag = true;
            }
        }

        /// <summary>
        /// The DragOut case in ButtonProcess does nothing, so the button stays at scale 1 while the
        /// pointer is outside.
        /// </summary>
        protected override void OnDragOut()
        {
            base.OnDragOut();
            if (!enabled)
                return;
            eState = eButtonState.DragOut;
            m_fAnimationTime = 0f;
            buttonTransform.localScale = new Vector3(1f, 1f, 0f);
        }

        /// <summary>
        /// Returning from a drag-out restarts the press shrink from scale 1; other states are left
        /// alone.
        /// </summary>
        protected override void OnDragOver()
        {
            base.OnDragOver();
            if (!enabled)
                return;
            if (eState == eButtonState.DragOut)
            {
                m_fAnimationTime = 0f;
                eState = eButtonState.Press;
            }
        }
    }
}

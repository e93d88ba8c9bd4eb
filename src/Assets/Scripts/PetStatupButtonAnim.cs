/*
 * MonoBehaviour version of the same press-and-click scale animation, driven by OnPress, OnClick,
 * OnDragOut and OnDragOver messages. It adds hold-to-repeat: while a press that began from the
 * idle state is held, PressUpgrade waits 0.5 of accumulated time and then calls
 * parentObject.UpgradeButtonClick every 0.1 until release. Count and ButtonProcessFlag coordinate
 * the animation coroutine exactly as on the shared button class. Scale timings are the same:
 * shrink to 0.93 over 0.05, grow to 1.05 over 0.08, settle to 1.0 over 0.05.
 */
using UnityEngine;
using System.Collections;



public class PetStatupButtonAnim : MonoBehaviour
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
    bool ButtonProcessFlag = false;
    /// <summary>
    /// Mirrors whether the button is held; PressUpgrade loops while it is true, so a release stops
    /// the repeats on the next frame.
    /// </summary>
    bool PressUpgradeFlag = false;
    Transform buttonTransform;
    float m_fAnimationTime = 0;
    float m_fBackupButtonSize = 0;

    int Count = 0;
    /// <summary>
    /// Must be assigned in the Inspector; each repeat tick calls its UpgradeButtonClick.
    /// </summary>
    public PetCellObject parentObject;




    /// <summary>
    /// The transform is cached only here, so the handlers below expect Start to have run.
    /// </summary>
    void Start()
    {
        buttonTransform = gameObject.transform;
    }




    /// <summary>
    /// Time grows by Time.fixedDeltaTime per yielded frame. Example: during FadeOut at 0.025 the
    /// percent is 0.5, so the scale is 1.05 - 0.05 × 0.5 = 1.025.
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
        // Runs on any exit from the loop, keeping Count accurate and leaving the button at rest.
        Count--;
        buttonTransform.localScale = new Vector3(1f, 1f, 0f);
        eFadeState = eFade.None;
        m_fAnimationTime = 0f;
        ButtonProcessFlag = false;
        eState = eButtonState.None;
    }

    /// <summary>
    /// The flag is set before the branch, so a release ends PressUpgrade even though the reset
    /// branch does not touch that coroutine. Repeats start only for a press that begins from the
    /// idle state.
    /// </summary>
    void OnPress(bool isPressed)
    {
        PressUpgradeFlag = isPressed;
        if (isPressed && eState == eButtonState.None)
        {
            m_fAnimationTime = 0f;
            ButtonProcessFlag = true;
            StartCoroutine(ButtonProcess());
            Count++;
            eState = eButtonState.Press;
            if (isPressed)
            {
                StartCoroutine(PressUpgrade());
            }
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

    /// <summary>
    /// Example with a fixed step of 0.02: pressTime reaches 0.5 after about 25 frames, then the
    /// delay fills to 0.1 about every 5 frames, so upgrades fire roughly every 5 frames while the
    /// button is held.
    /// </summary>
    IEnumerator PressUpgrade()
    {
        float pressTime = 0.0f;
        float pressDelayTime = 0.0f;

        while (PressUpgradeFlag)
        {
            pressTime += Time.fixedDeltaTime;
            if (pressTime >= 0.5f)
            {
                pressDelayTime += Time.fixedDeltaTime;
                if (pressDelayTime >= 0.1f)
                {
                    pressDelayTime = 0.0f;
                    parentObject.UpgradeButtonClick();
                }
            }

            yield return null;
        }

    }



    void OnClick()
    {
        eState = eButtonState.Click;
        eFadeState = eFade.FadeIn;
        m_fAnimationTime = 0f;
        m_fBackupButtonSize = buttonTransform.localScale.x;

        // If a coroutine is still alive because a release cleared the flag only this frame, the
        // flag is raised again so that coroutine plays the click. A new coroutine starts only when
        // Count is 0.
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
    /// Snaps the button to scale 1; ButtonProcess keeps running but leaves the scale alone in
    /// DragOut.
    /// </summary>
    void OnDragOut()
    {
        eState = eButtonState.DragOut;
        m_fAnimationTime = 0f;
        buttonTransform.localScale = new Vector3(1f, 1f, 0f);
    }

    /// <summary>
    /// Re-entering after a drag-out restarts the press shrink from scale 1.
    /// </summary>
    void OnDragOver()
    {
        if (eState == eButtonState.DragOut)
        {
            m_fAnimationTime = 0f;
            eState = eButtonState.Press;
        }
    }

    void Update()
    {

    }
}

/*
 * Covers the screen with a texture drawn in OnGUI, whose alpha moves toward opaque by fadeSpeed
 * per second. In FadeOut mode it stops once opaque and calls onCompletedFadeOut. In FadeOutIn mode
 * it holds opaque for fadeOutInWaitTime, then fades back to clear and calls onCompletedFadeIn.
 * Enabling the component restarts from alpha 0, and FadeOut or FadeOutIn set the mode and
 * callbacks before enabling it.
 */
using UnityEngine;

public class ScreenFader : MonoBehaviour {

    public enum FadeType
    {
        FadeOut,
        FadeOutIn,
    };

    public Texture2D fadeTexture = null;
    public float fadeSpeed = 0.2f;
    public int drawDepth = -1000;

    public float fadeOutInWaitTime = 0.2f;

    private float fAlpha = 1.0f;
    private float fFadeDir = -1.0f;

    private bool bIsFading = false;
    private bool bIsFadingOut = false; 

    private bool bIsFadeWaiting = false;
    private float fFadeWaitEndTime = 0.0f;

    public FadeType eFadeType = FadeType.FadeOut;

    public delegate void OnCompleted();
    public OnCompleted onCompletedFadeOut;
    public OnCompleted onCompletedFadeIn;

    /// <summary>
    /// OnEnable runs only when the component goes from disabled to enabled, so calling FadeOut or
    /// FadeOutIn on a fader that is already enabled keeps the current alpha.
    /// </summary>
    void OnEnable()
    {
        bIsFading = true;
        fAlpha = 0.0f;
        fFadeDir = 1.0f;
        bIsFadeWaiting = false;
        if(eFadeType==FadeType.FadeOutIn)
            bIsFadingOut = true;
    }
	
    public void FadeOut(OnCompleted funcCompleted)
    {
        onCompletedFadeOut = funcCompleted;
        onCompletedFadeIn = null;
        eFadeType = FadeType.FadeOut;

        bIsFading = true;
        fFadeDir = 1.0f;
        this.enabled = true;
    }

    public void FadeOutIn(OnCompleted completeFadeOut, OnCompleted completeFadeIn)
    {
        onCompletedFadeOut = completeFadeOut;
        onCompletedFadeIn = completeFadeIn;
        eFadeType = FadeType.FadeOutIn;

        bIsFading = true;
        bIsFadingOut = true;
        fFadeDir = 1.0f;
        this.enabled = true;
    }

    void OnGUI()
    {
        if (!bIsFading)
            return;

        if (bIsFadeWaiting)
        {
            // The wait's end is set from fadeOutInWaitTime once the screen is opaque.
            if (Time.time >= fFadeWaitEndTime)
            {
                bIsFadeWaiting = false;
                // Flipping the direction starts the fade back to clear, and clearing bIsFadingOut
                // lets the fade-in check below fire once alpha reaches 0.
                fFadeDir = -1.0f;
                bIsFadingOut = false;
            }
        }

        // With fadeSpeed 0.2, alpha changes by 0.2 per second, so a full fade takes 5 seconds.
        fAlpha += fFadeDir * fadeSpeed * Time.deltaTime;    // 화면 페이딩 알파 값을 설정해 주는 문장
        fAlpha = Mathf.Clamp01(fAlpha);

        GUI.color = new Color(GUI.color.r, GUI.color.g, GUI.color.b, fAlpha);
        GUI.depth = drawDepth;
        GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), fadeTexture);  // 화면 페이딩 출력 문장

        if (eFadeType == FadeType.FadeOut)
        {
            if (fAlpha >= 1.0f)
            {
                if(onCompletedFadeOut!=null)
                    onCompletedFadeOut();

                bIsFading = false;
            }
        }
        else if (eFadeType == FadeType.FadeOutIn)
        {
            if (!bIsFadeWaiting)
            {
                if (fAlpha >= 1.0f && bIsFadingOut)
                {
                    fFadeWaitEndTime = Time.time + fadeOutInWaitTime;
                    bIsFadeWaiting = true;

                    if (onCompletedFadeOut != null)
                        onCompletedFadeOut();
                }


                // The bIsFadingOut test keeps the starting alpha of 0 from counting as a finished
                // fade-in.
                if (fAlpha <= 0.0f && !bIsFadingOut)
                {
                    if (onCompletedFadeIn != null)
                        onCompletedFadeIn();

                    bIsFading = false;
                }
            }
        }

        
    }
}

/*
 * Runs a black screen fade as a state machine stepped from Update by the mode field. StartFadeIn
 * and StartFadeOut only set a *Set mode; on the next frame that mode enables the background,
 * builds a Fade over FADE_TIME and switches to the running mode. The running mode steps the Fade
 * until it reports done, then the finish mode notifies the SceneManager. Fade-in hides the
 * background and returns to None. Fade-out leaves the screen black and stays in FinishFadeOut,
 * calling scene.FinishFadeOut every frame until mode is changed elsewhere.
 */
using UnityEngine;

public class LoadManager : MonoBehaviour
{
    /// <summary>
    /// Duration in seconds, measured in real time.
    /// </summary>
    public const float FADE_TIME = 0.5f;

    public UISprite background;
    public SceneManager scene;

    public Fade fade;

    /// <summary>
    /// Starts in FadeIn, but with fade null that mode does nothing until a start call creates a
    /// Fade.
    /// </summary>
    public Mode mode = Mode.FadeIn;

    void Update()
    {
        switch(mode)
        {
            case Mode.None:
                None();
                break;
            case Mode.FadeInSet:
                FadeInSet();
                break;
            case Mode.FadeIn:
                FadeIn();
                break;
            case Mode.FinishFadeIn:
                FinishFadeIn();
                break;
            case Mode.FadeOutSet:
                FadeOutSet();
                break;
            case Mode.FadeOut:
                FadeOut();
                break;
            case Mode.FinishFadeOut:
                FinishFadeOut();
                break;
        }
    }

    void None()
    {
        
    }

    void FadeInSet()
    {
        background.enabled = true;
        fade = new Fade(background, FADE_TIME, new Color(0.0f, 0.0f, 0.0f, 1.0f), new Color(0.0f, 0.0f, 0.0f, 0.0f));

        mode = Mode.FadeIn;
    }

    void FadeIn()
    {
        if(fade != null)
        {
            if(fade.Update())
            {
                mode = Mode.FinishFadeIn;
            }
        }
    }

    void FinishFadeIn()
    {
        // Hidden after a fade-in so the transparent sprite no longer draws; fade-out keeps it
        // enabled and black.
        background.enabled = false;
        scene.FinishFadeIn();
        mode = Mode.None;
    }

    void FadeOutSet()
    {
        background.enabled = true;
        fade = new Fade(background, FADE_TIME, new Color(0.0f, 0.0f, 0.0f, 0.0f), new Color(0.0f, 0.0f, 0.0f, 1.0f));

        mode = Mode.FadeOut;
    }

    void FadeOut()
    {
        if (fade != null)
        {
            if (fade.Update())
            {
                mode = Mode.FinishFadeOut;
            }
        }
    }

    void FinishFadeOut()
    {
        // Mode is not changed here, so this call repeats every frame.
        scene.FinishFadeOut();
    }

    public void StartFadeOut()
    {
        mode = Mode.FadeOutSet;
    }

    public void StartFadeIn()
    {
        mode = Mode.FadeInSet;
    }

    /// <summary>
    /// One colour interpolation on a sprite. The constructor paints the start colour immediately,
    /// and Update returns true once the duration has elapsed.
    /// </summary>
    public class Fade
    {
        public UISprite sprite;
        public float time;
        public Color startColor;
        public Color endColor;

        public float startTime;
        public float progressTime;
        public Fade(UISprite sprite, float time, Color startColor, Color endColor)
        {
            this.sprite = sprite;
            this.time = time;
            this.startColor = startColor;
            this.endColor = endColor;
            this.sprite.color = this.startColor;
            // Uses realtimeSinceStartup, so the fade keeps running when Time.timeScale is 0.
            this.progressTime = Time.realtimeSinceStartup;
        }

        public bool Update()
        {
            // Color.Lerp clamps its factor to 0..1. With time 0.5, a call 0.25 s in gives factor
            // 0.5 (half alpha); at 0.5 s or later the end colour is set and true is returned on
            // that same call.
            sprite.color = Color.Lerp(startColor, endColor, (Time.realtimeSinceStartup - this.progressTime) / time);
            if(time <= (Time.realtimeSinceStartup - this.progressTime))
            {
                return true;
            }

            return false;
        }
    }


    public enum Mode
    {
        None,
        FadeInSet,
        FadeIn,
        FinishFadeIn,
        FadeOutSet,
        FadeOut,
        FinishFadeOut,
    }

}

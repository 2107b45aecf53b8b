/*
 * Shows a result panel in two stages: a logo fades in, then the score is written out and the inner
 * window opens. Awake hides everything; Open starts the fade and activates the object so Update
 * runs; the finish step fires once when alpha reaches one.
 */
using UnityEngine;

public class ResultWindow : MonoBehaviour
{
    public Score score;
    public UILabel scoreLabel;

    public UISprite resultLogo;
    public bool resultLogoFade = false;

    public bool rankingSendFlag = false;

    public Window window;
    public GameObject Filter;
    public TouchMessage retryButton;
    public UILabel retryLogo;

    // Use this for initialization
    void Awake()
    {
        InitOpenAnimation();
    }

    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        UpdateOpenAnimation();
    }

    public void InitOpenAnimation()
    {
        if (gameObject.activeSelf)
        {
            gameObject.SetActive(false);
            Filter.gameObject.SetActive(false);
        }

        if (resultLogo != null)
        {
            resultLogo.alpha = 0;
            resultLogoFade = false;
        }

        window.Init();
    }

    void UpdateOpenAnimation()
    {
        if (resultLogoFade)
        {
            // Alpha grows by one per second of scaled time, so the fade takes about a second; at
            // 60 fps each frame adds about 0.017.
            resultLogo.alpha += Time.deltaTime;
            if (resultLogo.color.a >= 1)
            {
                resultLogoFade = false;
                ResultFadeFinish();
            }
        }
    }

    public void Open()
    {
        // Repeat calls are ignored while a fade is running.
        if (resultLogoFade)
        {
            return;
        }

        resultLogoFade = true;

        if (!gameObject.activeSelf)
        {
            gameObject.SetActive(true);
        }

        if (!Filter.gameObject.activeSelf)
        {
            Filter.gameObject.SetActive(true);
        }

        // The fade advances by Time.deltaTime, which stays zero while timeScale is zero, so normal
        // time is restored here.
        Time.timeScale = 1;
    }

    private void ResultFadeFinish()
    {
        if (scoreLabel != null)
        {
            scoreLabel.text = score.currentValue.ToString();
        }

        if (rankingSendFlag)
        {
        }

        window.Open();
    }
}

/*
 * Fades a name and chat pair of CanvasGroups toward a target alpha. The fade events set the
 * target, and Update eases both alphas toward it each frame by Lerp with factor alphaSpeed times
 * deltaTime, snapping once within 0.01. ChatManager reads these alphas to know when a fade is
 * done, so landing on exactly 0 or 1 matters.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIFadeInOutONE : MonoBehaviour
{
    CanvasGroup canvasGroupOne;
    CanvasGroup canvasGroupTwo;
    public GameObject Name;
    public GameObject Chat;
    public float alphaSpeed = 5f;

    float UI_Alpha = 1f;

    public static UIFadeInOutONE instan;

    void Awake()
    {
        instan = this;
        canvasGroupOne = Name.GetComponent<CanvasGroup>();
        canvasGroupTwo = Chat.GetComponent<CanvasGroup>();
    }

    void Start()
    {
        canvasGroupOne =Name.GetComponent<CanvasGroup>();
        canvasGroupTwo = Chat.GetComponent<CanvasGroup>();
    }

    void Update()
    {
        if(!canvasGroupOne||!canvasGroupTwo)  //!: 表示非 相当于== null
            return ;
        if(UI_Alpha!=canvasGroupOne.alpha&&UI_Alpha!=canvasGroupTwo.alpha)
        {
            // At 60 fps the factor is 5/60 ≈ 0.083, so alpha 1 drops to about 0.92 after one
            // frame.
            canvasGroupOne.alpha = Mathf.Lerp(canvasGroupOne.alpha,UI_Alpha,alphaSpeed*Time.deltaTime);
            canvasGroupTwo.alpha = Mathf.Lerp(canvasGroupTwo.alpha,UI_Alpha,alphaSpeed*Time.deltaTime);
            if(Mathf.Abs(UI_Alpha-canvasGroupOne.alpha)<=0.01f)
                canvasGroupOne.alpha = UI_Alpha;
            if(Mathf.Abs(UI_Alpha-canvasGroupTwo.alpha)<=0.01f)
                canvasGroupTwo.alpha = UI_Alpha;
        }
    }

    public void UI_FadeIn_Event()
    {
        UI_Alpha = 1f;
        canvasGroupOne.blocksRaycasts = true;
        canvasGroupTwo.blocksRaycasts = true;
    }

    public void UI_FadeOut_Event()
    {
        UI_Alpha = 0f;
    }
}

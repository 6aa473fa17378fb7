using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Works like UIFadeInOutONE for the second speaker's name and chat CanvasGroups. Here the groups
/// are fetched only in Start, so until then Update's null check returns early and the fade events
/// need Start to have run. Update eases both alphas toward the target set by the fade events.
/// </summary>
public class UIFadeInOutTWO : MonoBehaviour
{
    CanvasGroup canvasGroupOne;
    CanvasGroup canvasGroupTwo;
    public GameObject Name;
    public GameObject Chat;

    public static UIFadeInOutTWO instan;

    public float alphaSpeed = 5f;

    //对于alpha各个值的解释 0 完全透明  1完全不透明
    float UI_Alpha = 1f;  //当前的alpha值

    void Awake()
    {
        instan = this;
    }

    void Start()
    {
        canvasGroupOne =Name.GetComponent<CanvasGroup>();
        canvasGroupTwo = Chat.GetComponent<CanvasGroup>();
    }

    void Update()
    {
        if(!canvasGroupOne||!canvasGroupTwo)
            return ;
        if(UI_Alpha!=canvasGroupOne.alpha&&UI_Alpha!=canvasGroupTwo.alpha)
        {
            canvasGroupOne.alpha = Mathf.Lerp(canvasGroupOne.alpha,UI_Alpha,alphaSpeed*Time.deltaTime);
            canvasGroupTwo.alpha = Mathf.Lerp(canvasGroupTwo.alpha,UI_Alpha,alphaSpeed*Time.deltaTime);
            // The snap ends the easing; Lerp alone would keep shrinking the gap without landing on
            // exactly 0 or 1, which ChatManager compares against.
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

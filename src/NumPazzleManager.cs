/*
 * Rebuilds a code each frame by joining the CodeText labels, then compares it with RightNum. The
 * ChangeNum methods each turn a float into the digit shown on one label. On the first match, a
 * FadeManager fade starts with ClosePanel as its action, which unlocks the panel sprite, hides the
 * box panel and shows LiftingJack.
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class NumPazzleManager : MonoBehaviour
{
    public GameObject NumPanel;
    public GameObject LockedBoxNumPanel;
    public GameObject LiftingJack;
    public Sprite Unlocked, Locked;
    public TextMeshProUGUI[] CodeText;

    string RightNum = "4012";
    string CurrentNum;
    public bool IsDecode = false;
    void Update()
    {
        // Return early once solved, so the fade coroutine is started only once rather than every
        // frame.
        if (IsDecode)
            return;

        // Starting from null works because concatenating onto null gives just the label text.
        CurrentNum = null;

        foreach (var code in CodeText)
        {
            CurrentNum += code.text;
        }

        if (CurrentNum == RightNum)
        {
            IsDecode = true;
        }

        if (IsDecode)
        {
            Action action = () => { ClosePanel(); };
            StartCoroutine(FindObjectOfType<FadeManager>().Fade(action, null, null));
        }
        

    }
    public void ClosePanel()
    {
        NumPanel.GetComponent<Image>().sprite = Unlocked;
        LockedBoxNumPanel.SetActive(false);
        LiftingJack.SetActive(true);
    }
    public void ChangeNumOne(float num)
    {
        // Only num below about 0.941 is scaled: 0.4 gives "4", and 0.94 gives 9.4, which is shown
        // as "9". Higher values such as 1 become "9", not "10".
        if (num - 0.94f < 0.001f)
        {
            CodeText[0].text = (num * 10).ToString("0");
        }
        else
        {
            CodeText[0].text = "9";
        }
    }
    public void ChangeNumTwo(float num)
    {
        if (num - 0.94f < 0.001f)
        {
            CodeText[1].text = (num * 10).ToString("0");
        }
        else
        {
            CodeText[1].text = "9";
        }
    }
    public void ChangeNumThree(float num)
    {
        if (num - 0.94f < 0.001f)
        {
            CodeText[2].text = (num * 10).ToString("0");
        }
        else
        {
            CodeText[2].text = "9";
        }
    }

    public void ChangeNumFour(float num)
    {
        if (num - 0.94f < 0.001f)
        {
            CodeText[3].text = (num * 10).ToString("0");
        }
        else
        {
            CodeText[3].text = "9";
        }
    }
}

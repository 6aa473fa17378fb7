/*
 * Sets this object's Text once at Start from GameManager.Language: the Chinese string for "zh-cn",
 * the English one for any other value.
 */
using UnityEngine;
using UnityEngine.UI;

public class LanguageText : MonoBehaviour
{
    public string ChineseString;
    public string EnglishString;

    private void Start()
    {
        if (GameManager.Language == "zh-cn")
        {
            GetComponent<Text>().text = ChineseString;
        }
        else
        {
            GetComponent<Text>().text = EnglishString;
        }
    }
}

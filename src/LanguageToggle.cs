/*
 * Switches GameManager.Language between "zh-cn" and "en-us", showing the chosen option at full
 * alpha and the other at half alpha. Start selects Chinese by default.
 */
using UnityEngine;
using UnityEngine.UI;

public class LanguageToggle : MonoBehaviour
{
    public Text chinese;
    public Text english;
    public Text easterEgg;

    private void Start()
    {
        Chinese();

        // The easter-egg text is set only when the machine name contains either fixed host string,
        // ignoring case.
        if (System.Environment.MachineName.ToLower().Contains("hostalpha") || System.Environment.MachineName.ToLower().Contains("hostbeta"))
        {
            easterEgg.text = "仅你可见 =)";
        }
    }
    
    public void English()
    {
        chinese.color = new Color(chinese.color.r, chinese.color.g, chinese.color.b, 0.5f);
        english.color = new Color(english.color.r, english.color.g, english.color.b, 1f);
        GameManager.Language = "en-us";
    }

    public void Chinese()
    {
        chinese.color = new Color(chinese.color.r, chinese.color.g, chinese.color.b, 1f);
        english.color = new Color(english.color.r, english.color.g, english.color.b, 0.5f);
        GameManager.Language = "zh-cn";
    }

}

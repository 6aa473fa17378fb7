/*
 * Sets NumText to num times ten, rounded, so 0.7 shows "7"; anything over about 0.951 is ignored.
 */
using UnityEngine;
using TMPro;

public class LockNumButtonThree : MonoBehaviour
{
    public TextMeshProUGUI NumText;
    
    //改变显示的密码
    public void ChangeNum(float num)
    {
        if(num-0.95f<0.001f){
            NumText.text = (num*10).ToString("0");
        }
    }
}

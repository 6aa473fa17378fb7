/*
 * Runs a seven-digit combination lock panel. While the panel is open, Update joins the seven digit
 * texts each frame, compares them with the stored code, and swaps in the unlocked sprite on a
 * match. Opening and closing hand an action to FadeManager's Fade coroutine. Once the lock is
 * solved, opening loads another scene instead of showing the panel. GameManager.isUI is set while
 * the panel is open.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class CodeLockInfo : MonoBehaviour
{
    public TextMeshProUGUI CodeTextOne;  //第一位密码的显示
    public TextMeshProUGUI CodeTextTwo;  //第二位密码的显示
    public TextMeshProUGUI CodeTextThree;  //第三位密码的显示
    public TextMeshProUGUI CodeTextFour;  //第四位密码的显示
    public TextMeshProUGUI CodeTextFive;  //第五位密码的显示
    public TextMeshProUGUI CodeTextSix;  //第六位密码的显示
    public TextMeshProUGUI CodeTextSeven;  //第七位密码的显示

    public GameObject CodeLockPanel;
    public Image Locker;
    public Sprite CodeLock;
    public Sprite CodeUnlock;

    string[] Code;
    string CodeNum;
    string DecodeNum = "1898156";

    public bool IsDecode;
    public bool IsActive = false ;

    public static CodeLockInfo instan;

    void Awake()
    {
        instan = this;
    }

    void Start()
    {
        Code = new string[7];
    }

    void Update()
    {
        // While the panel is hidden nothing runs, Escape handling included.
        if(!CodeLockPanel.activeSelf)
            return ;
        if(Input.GetKeyDown(KeyCode.Escape))
        {
            CloseCodeLock();
        }
        // Once solved, the digits are no longer read, so later digit changes can't lock it again.
        if(IsDecode)
           return ;
        
        // Reset so each frame's join starts fresh; in C#, null plus a string gives just that
        // string.
        CodeNum =null;
        
        Code[0] = CodeTextOne.text;
        Code[1] = CodeTextTwo.text;
        Code[2] = CodeTextThree.text;
        Code[3] = CodeTextFour.text;
        Code[4] = CodeTextFive.text;
        Code[5] = CodeTextSix.text;
        Code[6] = CodeTextSeven.text;

        for(int i = 0;i<7;i ++)
        {
            CodeNum +=Code[i];
        }
        //密码正确 开锁
        if(CodeNum==DecodeNum)
        {
            Debug.Log("好耶");
            IsDecode = true;
            Locker.sprite = CodeUnlock;
        }
    }

    //关闭锁界面
    public void CloseCodeLock()
    {
        // isUI is cleared right away, before the fade action hides the panel.
        GameManager.isUI = false;
        System.Action CloseCodeLock = () => {
            DisableCodeLock();
        };

        StartCoroutine(FindObjectOfType<FadeManager>().Fade(CloseCodeLock));
    }

    //打开锁界面
    public void OpenCodeLock()
    {
        System.Action OpenCodeLock = () => {
            ActivateCodeLock();
        };
        //如果密码正确  开门  跳转到相应场景
        if(IsDecode)
        {
            // Replaces the open action, so a solved lock leads to Scene2 instead of reopening the
            // panel.
            OpenCodeLock = () => {
                SceneManager.LoadScene("Scene2");
            };
        }

        StartCoroutine(FindObjectOfType<FadeManager>().Fade(OpenCodeLock));
    }

    public void DisableCodeLock()
    {
        CodeLockPanel.SetActive(false);
        IsActive = false;
    }

    public void ActivateCodeLock()
    {
        GameManager.isUI = true;
        CodeLockPanel.SetActive(true);
        IsActive = true;
    }
}

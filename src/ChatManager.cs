/*
 * Plays scripted two-speaker dialogue from text files in a chat panel. ReadInfo splits each file
 * into lines at Awake. A left click while the panel is open sets IsClick, and Update then calls
 * ShowInfo every frame until the next line is shown. Lines with '$' go to slot 0 and lines with
 * '#' go to slot 1; each waits for its slot's fade-out before writing text and fading back in
 * through UIFadeInOutONE or UIFadeInOutTWO. An '&' line ends the file, the panel closes once both
 * fades reach zero, and the next opening plays the next file.
 */
using UnityEngine;
using TMPro;

//用于聊天后整个的控制
public class ChatManager : MonoBehaviour
{
    public TextMeshProUGUI[] Name;
    public TextMeshProUGUI[] Chat;

    public int TalkFileNum = 2;
    public TextAsset[] TalkFile;
    private bool IsFirstShow = true;
    /// <summary>
    /// There are two slots, so TalkFileNum must be at most 2 and TalkFile must hold that many
    /// assets.
    /// </summary>
    private string[][] TalkContentArray = new string [2][];
    private int MaxLine;
    private int ShowLine;
    private int FileIndex;

    public GameObject ChatPanel;    //整个聊天窗的父节点
    public GameObject[] ChatArea;   //聊天区域
    private bool IsClick;
    private bool IsPreMain;
    private bool IsPrePart;

    private bool IsOver = false;

    private CanvasGroup canvasGroupOne;
    private CanvasGroup canvasGroupTwo;

    string[] Split1;
    string[] Split2;

    void Awake()
    {
        ReadInfo();
    }

    void Start()
    {
        // These alphas decide when ShowInfo may write a new line and when Update may close the
        // panel.
        canvasGroupOne = Name[0].GetComponent<CanvasGroup>();
        canvasGroupTwo = Name[1].GetComponent<CanvasGroup>();
        FileIndex = 0;
    }

    void Update()            
    {
        if (ChatPanel.activeSelf)
        {
            if(IsFirstShow)   //如果ChatPanel第一次开启，要进行初始化
            {
                // Fixed at two, matching the two speaker slots in Name and Chat.
                for (int i = 0; i < 2; i ++)
                {
                    Name[i].text ="";
                    Chat[i].text="";
                }
                ShowInfo();        
                IsFirstShow = false;
            }
            if(Input.GetMouseButtonUp(0) && FileIndex<TalkFileNum)   //每一个聊天展示完毕需要鼠标左键才能关闭 如果FileIndex<TalkFileNum说明还有聊天内容  聊天框只能鼠标左键关闭
                IsClick = true;
        }
        // This sits outside the active-panel check, so a pending line keeps being retried each
        // frame until ShowInfo clears IsClick.
        if(IsClick)
        {
            ShowInfo();
        }
        //如果IsOver 并且聊天文字消失完毕
        if(IsOver&&canvasGroupOne.alpha==0f&&canvasGroupTwo.alpha==0f)
        {
            Debug.Log("haoye");
            ChatPanel.SetActive(false);
            ChatInfo.instan.IsChatareaActive[0] = false;
            ChatInfo.instan.IsChatareaActive[1] = false;
            ChatInfo.instan.IsChatpanelActive=false;
            // Resetting here lets a later OpenChatPanel start the next file from cleared text.
            IsFirstShow = true;
            IsOver = false;
        }
        if (Input.GetKeyUp(KeyCode.A))
        {
            OpenChatPanel();
        }
    }

    public void OpenChatPanel()
    {
        IsOver=false;
        ChatInfo.instan.IsChatareaActive[0] = true;
        ChatInfo.instan.IsChatareaActive[1] = true;
        ChatInfo.instan.IsChatpanelActive=true;
        ChatPanel.SetActive(true);
        IsFirstShow = true;
    }

    //初始化 读取文本文件的内容
    private void ReadInfo()
    {
        for(int i = 0;i<TalkFileNum;i++)
        {
            // Each entry is one raw line of the file, read in order through ShowLine.
            TalkContentArray[i] = TalkFile[i].text.Split('\n');
        }
    }

    private void ShowInfo()
    {
        IsFirstShow=false;
        // After the last file ends, FileIndex equals TalkFileNum and nothing more is shown.
        if(FileIndex<TalkFileNum&&!IsOver)
        {
            MaxLine = TalkContentArray[FileIndex].Length;
            // Each line needs one of '$', '#' or '&' to be handled; a line with none of them
            // leaves ShowLine where it is.
            if(ShowLine<MaxLine)
            {
                //如果是主角  通过'$'进行分割   1、主角名字和主角聊天内容；2、是否为下一句话
                if(TalkContentArray[FileIndex][ShowLine].Contains("$") && IsClick)
                {
                    Split1 = TalkContentArray[FileIndex][ShowLine].Split('$');
                    // On the first call this only starts the fade-out. Later calls, made while
                    // IsClick is still set, find alpha at 0 and write the line. The exact
                    // comparison works because the fade scripts snap alpha to 0 or 1.
                    if(canvasGroupOne.alpha==1f)
                        UIFadeInOutONE.instan.UI_FadeOut_Event();
                    if(canvasGroupOne.alpha==0f)
                    {
                        if(Split1[1].Contains("："))
                        {
                            // The full-width colon is tried first, then the ASCII one. Limit 2
                            // keeps later colons in the chat text, e.g. "A：hi：there" gives name
                            // "A" and chat "hi：there".
                            Split2 = Split1[1].Split(new[] { '：' }, 2);
                            Name[0].text = Split2[0];
                            Chat[0].text= Split2[1];       
                        }
                        else if(Split1[1].Contains(":"))
                        {
                            Split2 = Split1[1].Split(new[] { ':' }, 2);
                            Name[0].text = Split2[0];
                            Chat[0].text= Split2[1];  
                        }
                        // The line advances only after the text is written, so the repeated calls
                        // during the fade don't skip lines.
                        ShowLine++;   
                        UIFadeInOutONE.instan.UI_FadeIn_Event();
                        // The other slot fades out only if it spoke last, so a run of '$' lines
                        // leaves slot 1 alone; IsPreMain and IsPrePart record who spoke last.
                        if(IsPrePart) UIFadeInOutTWO.instan.UI_FadeOut_Event();
                        IsClick=false;
                        IsPreMain=true;
                        IsPrePart=false;
                        return;
                    }
                }
                //与上同理
                else if(TalkContentArray[FileIndex][ShowLine].Contains("#") && IsClick)
                {
                    Split1 = TalkContentArray[FileIndex][ShowLine].Split('#');
                    if(canvasGroupTwo.alpha==1f)
                        UIFadeInOutTWO.instan.UI_FadeOut_Event();
                    if(canvasGroupTwo.alpha==0f)
                    {

                        if(Split1[1].Contains("："))
                        {
                            Split2 = Split1[1].Split(new[] { '：' }, 2);
                            Name[1].text = Split2[0];
                            Chat[1].text= Split2[1];       
                        }
                        else if(Split1[1].Contains(":"))
                        {
                            Split2 = Split1[1].Split(new[] { ':' }, 2);
                            Name[1].text = Split2[0];
                            Chat[1].text= Split2[1];  
                        }
                        ShowLine++;
                        if(IsPreMain)UIFadeInOutONE.instan.UI_FadeOut_Event();
                        UIFadeInOutTWO.instan.UI_FadeIn_Event();
                        IsClick = false;
                        IsPreMain=false;
                        IsPrePart=true;
                        return;
                    }
                }
                //如果到达本份文件末尾，关闭聊天窗口
                else if(TalkContentArray[FileIndex][ShowLine].Contains("&") && IsClick)
                {
                    // IsOver blocks further lines and lets Update close the panel once both fades
                    // reach zero.
                    IsOver = true;
                    // The outer check already holds here, so FileIndex moves on to the next file
                    // and ShowLine restarts at 0 for it.
                    if(FileIndex<TalkFileNum)
                        FileIndex++;
                    ShowLine = 0;
                    UIFadeInOutONE.instan.UI_FadeOut_Event();
                    UIFadeInOutTWO.instan.UI_FadeOut_Event();
                    IsFirstShow = true;
                    IsClick = false;
                    IsPreMain=false;
                    IsPrePart=false;
                }
            }
        }
    }
}

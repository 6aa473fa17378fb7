/*
 * Copies, every frame, whether the chat panel and each chat area are active into public flags,
 * reached through the static instan set in Awake.
 */
using UnityEngine;

public class ChatInfo : MonoBehaviour
{
    public GameObject ChatPanel;  //整个聊天窗的父节点

    public GameObject[] ChatArea; //聊天区域
    public int ChatareaNum = 2;
    public bool[] IsChatareaActive = new bool[2];

    public bool IsChatpanelActive;  //聊天窗是否开启

    public static ChatInfo instan;

    void Awake()
    {
        instan = this;
    }

    void Update()
    {
        IsChatpanelActive = ChatPanel.activeSelf;  
        //用一个bool变量记录chatarea各自是否开启
        for(int i =0;i<ChatareaNum;i++)
        {
            // IsChatareaActive has two slots, so ChatareaNum must stay at most 2 and ChatArea must
            // hold at least that many objects.
            IsChatareaActive[i] = ChatArea[i].activeSelf;
        }
    }
}

/*
 * Implements a pattern-lock panel. Pressing a button and dragging across others, as reported by
 * UIEventListener, records their names in order and draws a LineRenderer through them. Each frame,
 * Update compares the joined names with rightPassword. A wrong pattern is cleared once the mouse
 * is up. A match stops input for good and reports panel n to LaDecodeInfo.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class LatticePuzzleFirst : MonoBehaviour
{
    public LineRenderer line;
    public GameObject gameline;
    public Sprite NormalSprite;
    public Sprite UnnormalSprite;

    private GameObject newline;

    private int lineVertexIndex;
    private bool IsStart;
    private bool IsDecode;

    private List<GameObject> lrList = new List<GameObject>(); //存储一组LineRenderer上pos所在位置的物体

    private List<string> password = new List<string>();

    /// <summary>
    /// Compared against the button names joined in the order they were entered.
    /// </summary>
    public string rightPassword = "14569";
    
    public int n = 0;

    public UnityEngine.UI.Button[] btns;

    void Update()
    {
        // Once solved, the panel ignores all further input.
        if (IsDecode)
        {
            return;
        }
        if (Input.GetMouseButtonDown(0))
        {
            IsStart = true;
        }
        if (Input.GetMouseButtonUp(0))
        {
            line.positionCount = 0;
            lineVertexIndex = 0;
            IsStart = false;
        }

        //如果鼠标不按下
        if (!IsStart)
        {
            // With the mouse up, a wrong sequence is discarded, so the pattern must be finished
            // within one drag.
            if (!(IsDecode = checkPassword()))
                whenmouseUp(null);
        }

        // Checked every frame, mid-drag included, so a match counts as soon as the last correct
        // button is entered.
        if ((IsDecode = checkPassword()))
        {
            line.positionCount = 0;
            LaDecodeInfo.instan.Complete(n);
            IsDecode = true;
        }
    }
    
    [System.ObsoleteAttribute]
    public void whenMouseEnter(GameObject go)
    {
        if (!IsStart)
        {
            return;
        }

        Debug.Log("enter button  " + go.name);
        go.GetComponent<Image>().sprite = UnnormalSprite;
        lrList.Add(go);
        // Button names must be integers from 1 to btns.Length; the name picks the vertex position
        // from btns, 1-based.
        int cnt = int.Parse(go.name);
        // A revisited button adds another line vertex but no second password entry.
        if (!password.Contains(go.name))
        {
            password.Add(go.name);
        }

        DrawLines(cnt - 1);
    }

    //与鼠标接触匹配
    [System.ObsoleteAttribute]
    public void whenMouseDown(GameObject go)
    {
        line.positionCount = 0;
        lineVertexIndex = 0;
        //按下开始
        IsStart = true;
        password.Clear();

        whenMouseEnter(go);
    }


    //绘制线条
    [System.ObsoleteAttribute]
    private void DrawLines(int btnIndex)
    {
        Vector3 btnPos = btns[btnIndex].gameObject.transform.position;
        // Setting z to 0 keeps every vertex on one plane.
        btnPos.z = 0;

        lineVertexIndex++;
        line.positionCount = lineVertexIndex;
        line.SetPosition(lineVertexIndex - 1, btnPos);
    }

    public void whenmouseUp(GameObject go)
    {
        if (newline != null)
            Destroy(newline);
        newline = null;
        if (password != null)
        {
            password.Clear();
        }

        if (lrList != null)
        {
            foreach (var gameObject in lrList)
            {
                gameObject.GetComponent<Image>().sprite = NormalSprite;
            }

            lrList.Clear();

        }
    }

    public bool checkPassword()
    {
        // Entries "2", "7", "3" join to "273", so the order matters.
        string s = "";
        foreach (var ss in password)
        {
            s += ss;
        }

        if (s == rightPassword)
        {
            return true;
        }

        return false;
    }
}

/*
 * Checks a six-slot clothing puzzle: each grid object's first child must have the same name as the
 * grid object. A full match tells Scene6 the closet is solved.
 */
using UnityEngine;
using TMPro;

//用于5楼衣服解密
public class ClothesDecodeManager : MonoBehaviour
{
    public GameObject[] Grid;  //六个格子物体

    public bool IsDecode;

    public static ClothesDecodeManager instan;

    bool isright;

    void Awake()
    {
        instan = this;
    }

    void Update()
    {
    }

    public bool CheckTag()   //check衣服是否放在正确位置
    {
        for (int i = 0; i < 6; i++)
        {
            if (Grid[i].transform.name != Grid[i].transform.GetChild(0).name)
            {
                return false;   //如果子物体名字与父物体名字不一致  return false
            }
        }
        // Reached only when all six slots match; any mismatch returns early without notifying.
        FindObjectOfType<Scene6>().ClosetSolved();  
        return true;
    }
}

/*
 * Marks the "Closet" progress entry true and sets IsDecode on ClothesDecodeManager.instan.
 */
using UnityEngine;

public class Scene6 : MonoBehaviour
{
    //衣服全部放对后由ClothesDecodeManager调用
    public void ClosetSolved()
    {
        ClothesDecodeManager.instan.IsDecode = true;
        GameManager.setProgress("Closet", true);
    }
}

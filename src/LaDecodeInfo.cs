/*
 * Counts solved lock panels and turns panel n's light sprite green. From the third completion on,
 * it calls SolvedPuzzle on the ComputerPuzzle found in the scene. Awake stores the instance in
 * instan, so the puzzles can reach it.
 */
using UnityEngine;
using UnityEngine.UI;

public class LaDecodeInfo : MonoBehaviour
{
    public static LaDecodeInfo instan;
    public int decodeCnt = 0;

    public Sprite RedLight;
    public Sprite GreenLight;

    public Image[] Light;

    private void Awake()
    {
        instan = this;
    }

    public void Complete(int n)
    {
        decodeCnt++;
        Light[n].sprite = GreenLight;
        if (decodeCnt >= 3)
            FindObjectOfType<ComputerPuzzle>().SolvedPuzzle();
    }
}

/*
 * Handles the laptop puzzle screen, with each step run as an action through FadeManager's Fade
 * coroutine. Back and TakePrize return to GameManager.previousScene. TakePrize first records the
 * LaptopGame flag and adds the watering item. SolvedPuzzle swaps the puzzle view for the solved
 * view and the take indicator.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class ComputerPuzzle : MonoBehaviour
{
    public GameObject computerPuzzle;
    public GameObject computerSolved;
    public GameObject takeIndicator;

    public Item watering;

    public void Back()
    {
        System.Action Back = () => {
            SceneManager.LoadScene(GameManager.previousScene);
        };

        StartCoroutine(FindObjectOfType<FadeManager>().Fade(Back));
    }

    

    public void SolvedPuzzle()
    {
        System.Action solved = () => {
                computerPuzzle.SetActive(false);
        };

        // Multicast delegate: the three actions run in the order they are added.
        solved += () => {
                takeIndicator.SetActive(true);
        };

        solved += () => {
                computerSolved.SetActive(true);
        };
        
        StartCoroutine(FindObjectOfType<FadeManager>().Fade(solved));
    }

    public void TakePrize()
    {
        GameManager.setProgress("LaptopGame", true);
        FindObjectOfType<InventoryManager>().AddItem(watering, true);

        System.Action TakePrize = () => {
            SceneManager.LoadScene(GameManager.previousScene);
        };

        StartCoroutine(FindObjectOfType<FadeManager>().Fade(TakePrize));
    }


}

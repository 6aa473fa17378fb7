/*
 * Drives a two-part ending. The first dialogue plays on Start. Its completion fades the screen to
 * swap scene groups and start the second dialogue. After the second completes, a click fades to
 * the Credits scene. conversationIndex tracks the stage, going 0, 1, then 3.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;

public class End : MonoBehaviour
{
    public GameObject group1;
    public GameObject group2;
    public int conversationIndex;
    public DialogueManager DialogueManager;
    
    // Start is called before the first frame update
    void Start()
    {
        DialogueManager.StartDialogue(0);
        
    }
    
    public void DialogueComplete()
    {
        if (conversationIndex == 0)
        {
            System.Action act = () =>
            {
                DialogueManager.StartDialogue(1); // this is 2
            };
            
            // Added delegates run in the order added, all at the black midpoint of the fade.
            act += () =>
            {
                group1.SetActive(false);
            };
            
            act += () =>
            {
                group2.SetActive(true);
            };
            StartCoroutine(FindObjectOfType<FadeManager>().Fade(act, null));
            
            conversationIndex++;
        }
        else
        {
            // Stage 3 makes Update wait for a click to leave the scene.
            conversationIndex = 3;
        }
    }

    private void Update()
    {
        if (conversationIndex == 3)
        {
            if (Input.GetMouseButtonDown(0))
            {
                System.Action act = () =>
                {
                    SceneManager.LoadScene("Credits");
                };
                // Repeated clicks start more Fade coroutines, but FadeManager's in-progress check
                // makes the extras exit at once.
                StartCoroutine(FindObjectOfType<FadeManager>().Fade(act, null));
            }
        }
    }
    
}

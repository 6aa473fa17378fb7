/*
 * Plays the opening sequence. After four seconds a fade swaps the first cutscene for the second
 * and plays a sound. Four seconds later another fade shows blackBoard, and four seconds after that
 * a second sound plays and Scene1 loads.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class Opening : MonoBehaviour
{
    public GameObject cutscene1, cutscene2, blackBoard;
    private void Start()
    {
        StartCoroutine(OpeningCutscene());
    }
    public IEnumerator OpeningCutscene()
    {

        yield return new WaitForSeconds(4f);
        Action action = () =>
        {

            cutscene1.SetActive(false);
        };
        action += () =>
        {
            cutscene2.SetActive(true);
        };
        action += () =>
        {
            FindObjectOfType<AudioManager>().PlaySFX("Audio/音效/开车");

        };
        // StartCoroutine does not wait for the fade, so the next four-second delay counts from
        // when the fade starts.
        StartCoroutine(FindObjectOfType<FadeManager>().Fade(action, null, null));
        yield return new WaitForSeconds(4f);//画面这里黑下来
        Action action1 = () => { 
            blackBoard.SetActive(true);
        };
        StartCoroutine(FindObjectOfType<FadeManager>().Fade(action1, null, null));


        yield return new WaitForSeconds(4f);
        FindObjectOfType<AudioManager>().PlaySFX("Audio/音效/车");
        SceneManager.LoadScene("Scene1");
      
    }
}

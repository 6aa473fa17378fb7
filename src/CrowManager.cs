/*
 * Drives a graveyard sequence through three clicks on the crow, tracked by State. The first two
 * clicks fly it from start to tree and from tree to tomb, and the third fades it into crowMan and
 * starts the dialogue. Each flight coroutine turns on the next click indicator when it finishes.
 * Once the dialogue starts, Update watches DialogueManager's index to grow the tree and later to
 * enable the exit triggers and grant Crystal4. TimeToLeave sets the Graveyard flag and loads
 * Scene3.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine;
using UnityEngine.SceneManagement;

public class CrowManager : MonoBehaviour
{
    public
        Transform crow;
    public
        Animator crowAnimator;
    public
        SpriteRenderer crowRenderer;

    public
        Transform startPosition;
    public
        Transform treePosition;
    public
        Transform tombPosition;

        public
            GameObject crowMan;

    public
        GameObject[] indicators;
    public
        int State;
    private
        bool dialogueBegan;

    private
        int dialogueCounter;
    public
        Animator treeAnimator;
    public
        GameObject leaveTriggers;
    public
        Item Crystal4;

    public void TimeToLeave()
    {
        GameManager.setProgress("Graveyard", true);

        System.Action TimeToLeave = () => {
            SceneManager.LoadScene("Scene3");
        };

        StartCoroutine(FindObjectOfType<FadeManager>().Fade(TimeToLeave));
    }

    void Start()
    {
        // Music starts with the scene, and the exit stays hidden until the dialogue reaches its
        // unlock index.
        FindObjectOfType<AudioManager>().PlayMusic("Audio/乌鸦");

        leaveTriggers.SetActive(false);
    }

    // Update is called once per frame
    void Update()
    {
        if (dialogueBegan)
        {
            if (Input.GetMouseButtonDown(0) && dialogueCounter != FindObjectOfType<DialogueManager>().CurrentDialogueIndex)
            {
                // Index 8 grows the tree; index 12 enables the exit and grants Crystal4. Each index is
                // acted on once, at the first mouse down that finds it after the dialogue starts.
                dialogueCounter = FindObjectOfType<DialogueManager>().CurrentDialogueIndex;
                if (FindObjectOfType<DialogueManager>().CurrentDialogueIndex == 8)
                {
                    Debug.Log("TRIGGER");
                    treeAnimator.Play("Grow");
                }
                else if (FindObjectOfType<DialogueManager>().CurrentDialogueIndex == 12)
                {
                    leaveTriggers.SetActive(true);
                    FindObjectOfType<InventoryManager>().AddItem(Crystal4, true);
                }
            }
        }
    }

    public void CrowClick()
    {
        // State moves up by one per click and values of 3 or more do nothing, so each step runs
        // once.
        switch (State)
        {
            case 0:
                StartCoroutine(CrowTree());
                indicators[0].SetActive(false);
                State = 1;
                break;
            case 1:
                StartCoroutine(CrowTomb());
                indicators[1].SetActive(false);
                State = 2;
                break;
            case 2:
                StartCoroutine(CrowTransform());
                indicators[2].SetActive(false);
                State = 3;
                break;

            default:
                break;
        }
    }

IEnumerator CrowTree()
{
    crowAnimator.Play("Fly");

    // Steps of 0.04 with 0.1 s waits give about 25 to 26 moves, roughly 2.5 s of flight.
    for (float ft = 0; ft <= 1; ft += 0.04f)
    {
        crow.position = Vector3.Lerp(startPosition.position, treePosition.position, ft);
        yield return new WaitForSeconds(0.1f);
    }

    crowAnimator.Play("Feed");
    yield return new WaitForSeconds(2);
    indicators[1].SetActive(true);
}

IEnumerator CrowTomb()
{
    // Mirrors the sprite for this leg; CrowTransform clears it again.
    crowRenderer.flipX = true;

    crowAnimator.Play("Fly");


    // With a step of 0.08, ft runs 0, 0.08, … 0.96, which is 13 moves or about 1.3 s.
    for (float ft = 0; ft <= 1; ft += 0.08f)
    {
        crow.position = Vector3.Lerp(treePosition.position, tombPosition.position, ft);
        yield return new WaitForSeconds(0.1f);
    }

    crowAnimator.Play("Feed");
    yield return new WaitForSeconds(2);
    indicators[2].SetActive(true);
}

IEnumerator CrowTransform()
{
    crowRenderer.flipX = false;

    yield return new WaitForSeconds(2);

    System.Action CrowTransform = () => {
        transformCrow();
    };

    // Fade is started but not waited on, and the 0.5 s wait below sets when the dialogue begins.
    StartCoroutine(FindObjectOfType<FadeManager>().Fade(CrowTransform));

    yield return new WaitForSeconds(0.5f);

    FindObjectOfType<DialogueManager>().StartDialogue(0);
    // Set only after StartDialogue, so Update starts tracking indices from here.
    dialogueBegan = true;
}

    void transformCrow()
    {
        crowMan.SetActive(true);
        crow.gameObject.SetActive(false);
    }
}

/*
 * Provides the coroutine fades used across the game: alpha ramps on a given Image or Text, and a
 * full-screen fade through the pureBlack image that runs a callback at the darkest point. Each
 * ramp steps alpha by 0.1 every 0.05 seconds, about half a second per direction, then snaps to the
 * exact end value and calls the optional end callback. A non-local instance persists across
 * scenes. On every scene load it closes the inventory, stops its running coroutines and fades the
 * screen in from black.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class FadeManager : MonoBehaviour
{
    public Image pureBlack;
    private bool inProgress;
    public bool local = false;
    
    void Awake()
    {
        // When more than one FadeManager exists, this instance destroys its own GameObject.
        if (FindObjectsOfType<FadeManager>().Length > 1)
        {
            Destroy(gameObject);
        }
    }
    
    private void OnSceneLoaded(Scene scene, LoadSceneMode mode)
    {
        FindObjectOfType<InventoryManager>().CloseInventory();
        // Stops the Fade that triggered the load, which would otherwise keep running; FadeIn below
        // clears the inProgress flag it leaves set.
        StopAllCoroutines();
        Debug.Log("OnSceneLoaded: " + scene.name);
        Debug.Log(mode);
        GameManager.isUI = false;
        StartCoroutine(FadeIn());
    }

    private void Start()
    {
        // A local instance stays with its scene and does not subscribe to scene loads.
        if (!local)
        {
            DontDestroyOnLoad(gameObject);
            SceneManager.sceneLoaded += OnSceneLoaded;
        }
        StartCoroutine(FadeIn());
    }

    /// <summary>
    /// Activation runs before deactivation, so an object listed in both arrays ends up inactive.
    /// </summary>
    public void ActiveStates(GameObject[] active, GameObject[] inactive)
    {
        foreach (GameObject go in active)
        {
            go.SetActive(true);
        }

        foreach (GameObject go in inactive)
        {
            go.SetActive(false);
        }
    }

    public void SwitchImage(Image image, Sprite sprite)
    {
        image.sprite = sprite;
    }

    public IEnumerator FadeIn(Image image, System.Action endTrigger = null)
    {
        for (float f = 0f; f <= 1; f += 0.1f)
        {
            image.color = new Color(image.color.r, image.color.g, image.color.b, f);
            yield return new WaitForSeconds(0.05f);
        }
        // Adding 0.1 as a float ten times can overshoot 1 and end the loop early, so the exact
        // final alpha is set here.
        image.color = new Color(image.color.r, image.color.g, image.color.b, 1f);

        if (endTrigger != null)
        {
            endTrigger();
        }
    }
    
    public IEnumerator FadeIn(Text text, System.Action endTrigger = null)
    {
        for (float f = 0f; f <= 1; f += 0.1f)
        {
            text.color = new Color(text.color.r, text.color.g, text.color.b, f);
            yield return new WaitForSeconds(0.05f);
        }
        text.color = new Color(text.color.r, text.color.g, text.color.b, 1f);

        if (endTrigger != null)
        {
            endTrigger();
        }
    }

    public IEnumerator FadeOut(Image image, System.Action endTrigger = null)
    {
        for (float f = 1f; f >= 0; f -= 0.1f)
        {
            image.color = new Color(image.color.r, image.color.g, image.color.b, f);
            yield return new WaitForSeconds(0.05f);
        }
        image.color = new Color(image.color.r, image.color.g, image.color.b, 0f);

        if (endTrigger != null)
        {
            endTrigger();
        }
    }
    
    public IEnumerator FadeOut(Text text, System.Action endTrigger = null)
    {
        for (float f = 1f; f >= 0; f -= 0.1f)
        {
            text.color = new Color(text.color.r, text.color.g, text.color.b, f);
            yield return new WaitForSeconds(0.05f);
        }
        text.color = new Color(text.color.r, text.color.g, text.color.b, 0f);

        if (endTrigger != null)
        {
            endTrigger();
        }
    }
    
    public IEnumerator Fade(System.Action trigger, System.Action startTrigger = null, System.Action endTrigger = null)
    {
        // Only one full-screen fade runs at a time; a call made during another returns without
        // running any of its callbacks.
        if (inProgress)
        {
            yield break;
        }
        
        // startTrigger runs before the busy flag is set and before any fading.
        if (startTrigger != null)
        {
            startTrigger();
        }
        
        inProgress = true;

        for (float f = 0f; f <= 1f; f += 0.1f)
        {
            pureBlack.color = new Color(0f, 0f, 0f, f);
            yield return new WaitForSeconds(0.05f);
        }

        // trigger event
        if (trigger != null)
        {
            // The screen is fully black here, so scene loads or object swaps done by the trigger
            // are hidden.
            trigger();
        }

        for (float f = 1f; f >= 0; f -= 0.1f)
        {
            pureBlack.color = new Color(0f, 0f, 0f, f);
            yield return new WaitForSeconds(0.05f);
        }

        pureBlack.color = new Color(0f, 0f, 0f, 0f);
        if (endTrigger != null)
        {
            endTrigger();
        }

        inProgress = false;
    }

    /// <summary>
    /// Fades from opaque black to clear. It also clears inProgress, so a Fade cut short by
    /// StopAllCoroutines does not block later fades.
    /// </summary>
    public IEnumerator FadeIn()
    {
        for (float f = 1f; f >= 0; f -= 0.1f)
        {
            pureBlack.color = new Color(0f, 0f, 0f, f);
            yield return new WaitForSeconds(0.05f);
        }

        pureBlack.color = new Color(0f, 0f, 0f, 0f);
        inProgress = false;
    }
}

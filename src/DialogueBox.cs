/*
 * Shows one character's speech as a panel that fades in and out, and tells DialogueManager when
 * each fade has finished. OpenDialogue fades the background image and the text in together.
 * NewLine fades the text out, swaps the string and fades it back in. CloseDialogue fades both out.
 * All fades run as coroutines on whichever FadeManager FindObjectOfType returns. The completion
 * callbacks set dialogueManager.DialogueTransitionComplete, which is what lets the next click
 * advance the conversation.
 */
using UnityEngine;
using UnityEngine.UI;

public class DialogueBox : MonoBehaviour
{
    public string CharacteName;
    public Text text;
    public DialogueManager dialogueManager;
    public bool Initialized;

    // Start is called before the first frame update
    public void Start()
    {
        // Multiplying by a colour with zero alpha keeps the RGB tint but leaves the panel and text
        // fully transparent until opened.
        GetComponent<Image>().color *= new Color(1f, 1f, 1f, 0f);
        text.color *= new Color(1f, 1f, 1f, 0f);
    }
    
    public void NewLine(string _text)
    {
        // Runs only after the fade-in ends, so clicks are ignored while the text is still
        // changing.
        System.Action trigger = () =>
        {
            dialogueManager.DialogueTransitionComplete = true;
        };
        System.Action updateTrigger = () =>
        {
            text.text = _text;
            StartCoroutine(FindObjectOfType<FadeManager>().FadeIn(text, trigger));
        };
        // The new string is assigned inside the fade-out callback, so the old line is never
        // replaced while it is still visible.
        StartCoroutine(FindObjectOfType<FadeManager>().FadeOut(text, updateTrigger));
    }
    
    public void OpenDialogue(string _text)
    {
        GetComponent<Image>().color *= new Color(1f, 1f, 1f, 0f);
        text.color *= new Color(1f, 1f, 1f, 0f);
        
        // Only the image fade carries this callback; the text fade runs the same number of steps
        // alongside it.
        System.Action trigger = () =>
        {
            dialogueManager.DialogueTransitionComplete = true;
        };
        
        // Tells NextDialogue to use NewLine for this box's later lines instead of opening it
        // again.
        Initialized = true;
        text.text = _text;
        StartCoroutine(FindObjectOfType<FadeManager>().FadeIn(text, null));
        StartCoroutine(FindObjectOfType<FadeManager>().FadeIn(GetComponent<Image>(), trigger));
    }
    
    public void CloseDialogue()
    {
        Initialized = false;
        StartCoroutine(FindObjectOfType<FadeManager>().FadeOut(text, null));
        StartCoroutine(FindObjectOfType<FadeManager>().FadeOut(GetComponent<Image>(), null));
    }
}

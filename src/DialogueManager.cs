/*
 * Loads a scripted conversation from a text asset chosen by GameManager.Language and plays it line
 * by line through per-character DialogueBox panels. StartDialogue parses the asset into the
 * ordered dialogue dictionary and per-character line counts, then shows the first line. After
 * that, Update advances one line per left click, but only while DialogueTransitionComplete is
 * true; NextDialogue clears it and a box's fade callback sets it again. A character's box is
 * closed just before the line after its last one, and when the lines run out
 * dialogueCompleteTrigger is invoked.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using Random = UnityEngine.Random;

public class DialogueManager : MonoBehaviour
{
    // setup
    public List<TextAsset> chineseDialogues = new List<TextAsset>();
    public List<TextAsset> englishDialogues = new List<TextAsset>();

    /// <summary>
    /// Each key is the prefix character, a running counter and the character name, e.g. "$3Guide";
    /// the counter keeps a repeated speaker's keys unique. Values are the spoken text.
    /// </summary>
    public Dictionary<string, string> dialogue = new Dictionary<string, string>();
    public List<string> characters = new List<string>();
    /// <summary>
    /// Lines left for each character; NextDialogue decrements it and schedules the box to close
    /// when it reaches zero.
    /// </summary>
    public Dictionary<string, int> characterDialogueCount = new Dictionary<string, int>();
    
    // data
    public List<string> dialogueBoxesKey = new List<string>();
    /// <summary>
    /// Parallel to dialogueBoxesKey: a character's box sits at the same index as its name in that
    /// list.
    /// </summary>
    public List<DialogueBox> dialogueBoxes = new List<DialogueBox>();
    
    /// <summary>
    /// Box of a character who has spoken their last line; it is closed when the next line starts or
    /// when the dialogue ends.
    /// </summary>
    public DialogueBox toCloseDialogueBox;
    
    private bool InitiatedDialogue = false;
    public int CurrentDialogueIndex = 0;
    /// <summary>
    /// Gate for the click in Update: cleared when a line starts, set by the box once its fade
    /// completes.
    /// </summary>
    public bool DialogueTransitionComplete = false;

    public UnityEvent dialogueCompleteTrigger;

    // Start is called before the first frame update
    void Start()
    {
        foreach (var dialogueBox in dialogueBoxes)
        {
            dialogueBox.dialogueManager = this;
        }
    }
    
    public void StartDialogue(int index)
    {
        LoadDialogueAtIndex(index);
        InitiatedDialogue = true;
        
        // Forced true so the first line shows at once, without waiting for a click or a fade.
        DialogueTransitionComplete = true;
        NextDialogue();
    }

    // Update is called once per frame
    void Update()
    {
        if (InitiatedDialogue && DialogueTransitionComplete)
        {
            if (Input.GetMouseButtonDown(0))
            {
                NextDialogue();
            }
        }
    }
    
    // Dialogue Read

    public void LoadDialogueAtIndex(int index)
    {
        List<TextAsset> read = chineseDialogues;
        if (GameManager.Language == "en-us")
        {
            read = englishDialogues;
        }
        
        /*
         * $CharacterName:Dialogue
         * #CharacterName : Dialogue
         *
         * if $  non-action
         * if # action
         *
         * Track number of dialogues for each character
         * Only fade in characters once
         */

        characterDialogueCount.Clear();
        // All parse state is reset, so a second StartDialogue replaces the previous conversation
        // rather than extending it.
        dialogue.Clear();
        characters.Clear();
        CurrentDialogueIndex = 0;
        
        // The index selects an asset in the language's list; an index past its end throws.
        string[] lines = read[index].text.Split(new[] { '\n' });
        int count = 0;
        int actionCount = 0;
        for (int i = 0; i < lines.Length; i++)
        {
            string line = lines[i];
            // Lines of two characters or fewer are skipped, so blank lines between entries are
            // allowed.
            if (line.Length <= 2)
            {
                continue;
            }
            
            // $CharacterName:Dialogue
            string[] tokens = line.Substring(1).Split(new[] { ':', '：' }, 2);
            // The first character is the $ or # marker. The rest splits at the first ASCII or
            // full-width colon into name and text, and any later colons stay in the text.
            if (!characters.Contains(tokens[0]))
            {
                characterDialogueCount.Add(tokens[0], 0); // 0
                characters.Add(tokens[0]); // characterName
            }

            characterDialogueCount[tokens[0]] += 1; // 0 ++;
            if (line[0] == '$')
            {
                // $ and # lines use separate counters, so "$0X" and "#0X" are distinct keys and
                // both are kept.
                dialogue.Add($"${count++}" + tokens[0], tokens[1]);
            }
            else if (line[0] == '#')
            {
                dialogue.Add($"#{actionCount++}" + tokens[0], tokens[1]);
            }
        }
    }

    public void NextDialogue()
    {
        // Reached on the click after the last line: listeners are notified and the last speaker's
        // box, already scheduled, is closed.
        if (CurrentDialogueIndex >= dialogue.Count)
        {
            // end of dialogue
            dialogueCompleteTrigger.Invoke();
            toCloseDialogueBox.CloseDialogue();
            
            Debug.Log("DIALOGUE OVER");
            InitiatedDialogue = false;
            // end
            return;
        }
        
        // The closing happens before the next line starts, so a finished speaker's panel fades out
        // as the new line appears.
        if (toCloseDialogueBox != null)
        {
            toCloseDialogueBox.CloseDialogue();
            toCloseDialogueBox = null;
        }
        
        DialogueTransitionComplete = false;
        KeyValuePair<string, string> line = dialogue.ElementAt(CurrentDialogueIndex++); // conversation number
        // Strips the marker and the leading digits to recover the name: "#12Guide" becomes
        // "12Guide", then "Guide".
        string characterName = line.Key.Substring(1).TrimStart('0', '1', '2', '3', '4', '5', '6', '7', '8', '9');
        characterDialogueCount[characterName] -= 1;
        
        
        // The name must be in dialogueBoxesKey; otherwise IndexOf returns -1 and the list indexer
        // throws.
        DialogueBox dBox = dialogueBoxes[dialogueBoxesKey.IndexOf(characterName)];
        if (characterDialogueCount[characterName] <= 0)
        {
            // close at next
            toCloseDialogueBox = dBox;
        }
        
        // do dialogue output
        if (!dBox.Initialized)
        {
            // A box that is not yet open fades in with this line; an open one just swaps its text.
            dBox.OpenDialogue(line.Value);
        }
        else
        {
            dBox.NewLine(line.Value);
        }
    }
}

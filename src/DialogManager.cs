/*
 * Runs one dialogue at a time: StartDialogue opens the box, shows the name, queues the sentences
 * and shows the first. Each DisplayNextSentence call shows the next queued line, and a call with
 * the queue empty closes the box and flips the flags, so a two-sentence dialogue ends on the
 * second call after StartDialogue.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;

/// <summary>
/// Shows a dialogue one sentence at a time; after the last one the box closes and the dialogue is
/// finished.
/// </summary>
public class DialogManager : MonoBehaviour
{
    public GameObject dialogueBox;
    public TextMeshProUGUI nameText;
    public TextMeshProUGUI dialogueText;

    public bool isDialogueActive;
    public bool isDialogueFinished;

    private Queue<string> sentences = new Queue<string>();

    public void StartDialogue(Dialog dialog)
    {
        isDialogueActive = true;
        isDialogueFinished = false;
        dialogueBox.SetActive(true);
        nameText.text = dialog.name;

        // Cleared first, so lines left from an unfinished dialogue are dropped.
        sentences.Clear();
        foreach (string sentence in dialog.sentences)
        {
            sentences.Enqueue(sentence);
        }

        DisplayNextSentence();
    }

    public void DisplayNextSentence()
    {
        if (sentences.Count == 0)
        {
            EndDialogue();
            return;
        }

        dialogueText.text = sentences.Dequeue();
    }

    private void EndDialogue()
    {
        isDialogueActive = false;
        isDialogueFinished = true;
        dialogueBox.SetActive(false);
    }
}

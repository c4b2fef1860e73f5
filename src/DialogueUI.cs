/*
 * On start it hides the box, then shows it and steps through each line of the assigned dialogue,
 * typing each out with the TypewriterEffect on the same object. After the last line it closes the
 * box and asks GameManager for the next level.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class DialogueUI : MonoBehaviour
{
    [SerializeField] private GameObject dialogueBox;
    [SerializeField] private TMP_Text textLabel;
    [SerializeField] private DialogueObject testDialogue;
    public GameManager gameManager;

    private TypewriterEffect typewriterEffect;


    void Start()
    {
        typewriterEffect = GetComponent<TypewriterEffect>();

        CloseDialogueBox();
        ShowDialogue(testDialogue);
    }

    public void ShowDialogue(DialogueObject dialogueObject)
    {
        dialogueBox.SetActive(true);
        StartCoroutine(StepThroughDialogue(dialogueObject));
    }

    private IEnumerator StepThroughDialogue(DialogueObject dialogueObject)
    {
        yield return new WaitForSeconds(2f);
        foreach (string dialogue in dialogueObject.Dialogue)
        {
            yield return typewriterEffect.Run(dialogue, textLabel);
            // Mouse-up or Space-up advances to the next line. A line still being typed cannot be
            // skipped, because this wait begins only after Run's coroutine finishes.
            yield return new WaitUntil(() => Input.GetMouseButtonUp(0) || Input.GetKeyUp(KeyCode.Space));
        }

        CloseDialogueBox();
        Debug.Log("I load next scene");
        gameManager.NextLevel();
    }

    private void CloseDialogueBox()
    {
        dialogueBox.SetActive(false);
        textLabel.text = string.Empty;
    }
}

/*
 * Editor-created asset holding dialogue lines, which code reads through a getter-only property.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "Dialogue/DialogueObject")]
public class DialogueObject : ScriptableObject
{
    [SerializeField, TextArea] private string[] dialogue;

    public string[] Dialogue => dialogue;
}

/*
 * Starts its dialogue when the scene starts, or when Interact is pressed while a collider stays
 * inside its trigger.
 */
using UnityEngine;

public class DialogueTrigger : MonoBehaviour
{

    [SerializeField]
    public Dialogue dialogue;

    public bool triggerOnStart;
    public void Start() {
        if (triggerOnStart) {
            TriggerDialogue();
        }
        if (DialogueMaster.isOpen()) {
            enabled=false;
        }
    }

    public void TriggerDialogue() {
        DialogueMaster.StartDialogue(dialogue);
    }

    public void OnTriggerStay2D(Collider2D collider2D) {
        // The open check keeps a press during a running dialogue from restarting it.
        if (Input.GetButtonDown("Interact") && !DialogueMaster.isOpen()) {
            TriggerDialogue();
        }
    }
}

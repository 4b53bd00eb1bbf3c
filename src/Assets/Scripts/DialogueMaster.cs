/*
 * Runs the single on-screen dialogue box. A static instance receives the static calls, copies a
 * Dialogue's speakers and lines into two queues, and types each line one character per frame.
 * After a line finishes, an Interact press shows the next pair. When the lines run out, the box is
 * hidden and the open flag that other scripts poll through isOpen is cleared.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class DialogueMaster : MonoBehaviour
{   
    private static DialogueMaster instance;

    private bool open;
    public Text speakerText, repertoireText;
    private Queue<string> speakers,speeches;

    private Image render;

    public void Awake() {
        // Only the first enabled instance becomes the target of the static calls, while later ones
        // still hide their own UI.
        if (instance == null && enabled) {
            instance=this;
        }
        render = GetComponent<Image>();
        render.enabled = false;
        speakerText.enabled = false;
        repertoireText.enabled = false;
        speeches = new Queue<string>();
        speakers = new Queue<string>();
    }
    
    public static void StartDialogue(Dialogue dialogue) {
        if (instance!=null) {
            instance.LocalStartDialogue(dialogue);
        }
    }

    public void LocalStartDialogue(Dialogue dialogue) {
        if (dialogue!=null) {
            open = true;
            render.enabled = true;
            speakerText.enabled = true;
            repertoireText.enabled = true;
            speakers.Clear();
            speeches.Clear();
            // Each line dequeues one speaker, so speakers needs at least as many entries as
            // repertoire, or Dequeue throws.
            for (int i=0;i < dialogue.speakers.Length;i++) {
                speakers.Enqueue(dialogue.speakers[i]);
            }
            for (int i=0;i < dialogue.repertoire.Length;i++) {
                speeches.Enqueue(dialogue.repertoire[i]);
            }
            LocalDisplayNextSentence();
        }
    }

    public static void DisplayNextSentence() {
        if (instance != null) {
            instance.LocalDisplayNextSentence();
        }
    }

    public void LocalDisplayNextSentence() {
        if (speeches.Count == 0) {
            LocalEndDialogue();   
        }
        else {
            speakerText.text = speakers.Dequeue();
            string sentence = speeches.Dequeue();
            // Stopping earlier coroutines keeps a new line from mixing its characters with one
            // still being typed.
            StopAllCoroutines();
            StartCoroutine(LocalTypeSentence(sentence));
        }
    }

    static IEnumerator TypeSentence (string speech)
    {
        if (instance != null) {
            yield return instance.LocalTypeSentence(speech);
        }
    }

    IEnumerator LocalTypeSentence (string speech)
    {
        repertoireText.text = "";
        foreach (char c in speech.ToCharArray()) {
            repertoireText.text += c;
            yield return null;
        }
        // Interact is checked only after the last character, so pressing it during typing does not
        // skip ahead.
        while (!Input.GetButtonDown("Interact")) {
            yield return null;
        }
        LocalDisplayNextSentence();
    }
    
    static void EndDialogue() {
        if (instance != null) {
            instance.LocalEndDialogue();
        }
    }
    
    void LocalEndDialogue() {
        open = false;
        render.enabled = false;
        speakerText.enabled = false;
        repertoireText.enabled = false;
    }

    public static bool isOpen() {
        // Returns false when no instance registered in Awake.
        return instance != null && instance.isOpenLocal();
    }

    public bool isOpenLocal() {
        return open;
    }

    public void Update() {
    }
}

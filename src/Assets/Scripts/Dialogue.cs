/*
 * Holds matching speaker and line arrays that DialogueMaster plays in order.
 */
using UnityEngine;

public class Dialogue : MonoBehaviour
{
    public  string[] speakers;
    [TextArea(4,4)]
    public string[] repertoire;
}

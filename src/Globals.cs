/*
 * Holds ten shared switch flags, numbered 0 to 9; Interactable sets them.
 */
using UnityEngine;

public class Globals : MonoBehaviour
{
    public bool[] Switches = new bool[10];
}

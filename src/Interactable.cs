using UnityEngine;

public class Interactable : MonoBehaviour
{
    public int switchNumber;

    // throws the switch; false: there is nothing more to do here
    public bool Interact()
    {
        // Needs an active object named Globals; a switchNumber outside 0 to 9 throws.
        GameObject.Find("Globals").GetComponent<Globals>().Switches[switchNumber] = true;
        return false;
    }
}

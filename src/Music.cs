/*
 * Plays the music event once, at its position, when the script starts.
 */
using UnityEngine;

public class Music : MonoBehaviour
{
    [FMODUnity.EventRef]
    public string music = "event:/music";

    void Start()
    {
        FMODUnity.RuntimeManager.PlayOneShot(music, transform.position);
    }
}

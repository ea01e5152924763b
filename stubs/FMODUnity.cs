// Stand-in for FMOD for Unity, which cannot run here: no sound is played, PlayOneShot prints the event instead.
using System;
using UnityEngine;

namespace FMODUnity
{
    public class EventRefAttribute : Attribute
    {
    }

    public static class RuntimeManager
    {
        public static void PlayOneShot(string eventPath, Vector3 position)
        {
            Console.WriteLine($"plays {eventPath}");
        }
    }
}

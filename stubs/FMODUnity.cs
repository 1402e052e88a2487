// Stand-in for FMOD's Unity integration (FMODUnity): not the real library. There is no sound card
// here: each one-shot writes a line to the console saying what it played.
using System;
using UnityEngine;

namespace FMODUnity
{
    public static class RuntimeManager
    {
        public static void PlayOneShot(string path, Vector3 position) => Console.WriteLine($"[sound] {path} at {position}");
    }
}

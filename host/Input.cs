// Host: the scene's EventSystem: the host's taps, holds and swipes wait here and are delivered during a frame's
// Update, as Unity's EventSystem delivers input, so what they destroy is gone before the next physics step.
using System.Collections.Generic;
using UnityEngine;

namespace Host {
    public class InputQueue : MonoBehaviour {
        public static readonly Queue<System.Action> Pending = new Queue<System.Action>();

        void Update() {
            while (Pending.Count > 0) Pending.Dequeue()();
        }
    }
}

// Host: a hold button, what Unity's EventTrigger does for PointerDown / PointerUp; `press` and `release` invoke it.
using UnityEngine;
using UnityEngine.Events;

namespace Host {
    public class HoldButton : MonoBehaviour {
        public UnityEvent onDown = new UnityEvent(), onUp = new UnityEvent();
    }
}

// What an event trigger's pointer enter and exit entries do on a UI object in a scene: while the mouse is
// over the object (as the host's `hover` and `click` set it), the script's method is called with enterArg
// (true unless set otherwise); when the mouse leaves, with exitArg (false unless set otherwise).
using UnityEngine;
using UnityEngine.EventSystems;

namespace Host
{
    public class PointerHover : MonoBehaviour
    {
        public MonoBehaviour target;
        public string method;
        public object enterArg = true, exitArg = false;
        bool over;

        void Update()
        {
            bool now = EventSystem.PointerOver == gameObject;
            if (now == over) return;
            over = now;
            target.SendMessage(method, now ? enterArg : exitArg);
        }
    }
}

// What an event trigger's pointer enter and exit entries do on a UI object in a scene: while the mouse is
// over the object (as the host's `hover` and `click` set it), the script's method is called with true;
// when the mouse leaves, with false.
using UnityEngine;
using UnityEngine.EventSystems;

namespace Host
{
    public class PointerHover : MonoBehaviour
    {
        public MonoBehaviour target;
        public string method;
        bool over;

        void Update()
        {
            bool now = EventSystem.PointerOver == gameObject;
            if (now == over) return;
            over = now;
            target.SendMessage(method, now);
        }
    }
}

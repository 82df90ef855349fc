// What an animation clip with an event does in a scene: after the clip's length, it sets a field of a
// script on the same object (Unity animations may animate script fields).
using UnityEngine;

namespace Host
{
    public class ClipEvent : MonoBehaviour
    {
        public float length;
        public MonoBehaviour target;
        public string member;
        float time;
        bool done;

        void Update()
        {
            time += Time.deltaTime;
            if (done || time < length) return;
            done = true;
            target.GetType().GetField(member).SetValue(target, true);
        }
    }
}

// What an animation does to the object it animates: while the animator is in the given state (or its bool
// of that name is on), the object shows, and otherwise it is hidden. The task alert slides in with
// "taskalert" and out with "taskalertout"; a door stands open while its "open" bool is on.
using UnityEngine;

namespace Host
{
    public class AnimatorShows : MonoBehaviour
    {
        public Animator animator;
        public string state;
        public GameObject shows;

        void Update()
        {
            bool on = animator.lastState == state || animator.GetBool(state);
            if (shows.activeSelf != on) shows.SetActive(on);
        }

        /// <summary>Shows the object while the animator is in the state (or has the bool on).</summary>
        public static void Add(Animator animator, string state, GameObject shows)
        {
            AnimatorShows a = animator.gameObject.AddComponent<AnimatorShows>();
            a.animator = animator;
            a.state = state;
            a.shows = shows;
            shows.SetActive(false);
        }
    }
}

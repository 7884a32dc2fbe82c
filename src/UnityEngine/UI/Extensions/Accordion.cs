/*
 * Holds an accordion group's transition mode and its duration, which default to 0.3, as properties
 * over serialized fields. The required components stack the children vertically, size the group to
 * its content and allow at most one toggle on at a time.
 */
namespace UnityEngine.UI.Extensions
{
    [RequireComponent(typeof(VerticalLayoutGroup))]
    [RequireComponent(typeof(ContentSizeFitter))]
    [RequireComponent(typeof(ToggleGroup))]
    [AddComponentMenu("UI/Extensions/Accordion/Accordion Group")]
    public class Accordion : MonoBehaviour
    {
        public enum Transition { Instant, Tween }

        [SerializeField]
        private Transition m_Transition;
        public Transition transition { get { return m_Transition; } set { m_Transition = value; } }

        [SerializeField]
        private float m_TransitionDuration = 0.3f;
        public float transitionDuration { get { return m_TransitionDuration; } set { m_TransitionDuration = value; } }

    }
}

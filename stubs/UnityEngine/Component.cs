// Stand-in for Unity's Component and Behaviour (UnityEngine can't be had here).
namespace UnityEngine
{
    /// <summary>Something attached to a GameObject.</summary>
    public class Component : Object
    {
        internal GameObject m_GameObject;

        public GameObject gameObject
        {
            get { return m_GameObject; }
        }

        public Transform transform
        {
            get { return m_GameObject.transform; }
        }

        /// <summary>The GameObject's name.</summary>
        public override string name
        {
            get { return m_GameObject.name; }
            set { m_GameObject.name = value; }
        }

        /// <summary>The AudioSource on the same object, or null.</summary>
        public AudioSource audio
        {
            get { return m_GameObject.GetComponent<AudioSource>(); }
        }

        public T GetComponent<T>()
        {
            return m_GameObject.GetComponent<T>();
        }
    }

    /// <summary>A component that can be switched off; for a MonoBehaviour that runs OnEnable/OnDisable.</summary>
    public class Behaviour : Component
    {
        internal bool m_Enabled = true;

        public bool enabled
        {
            get { return m_Enabled; }
            set
            {
                if (m_Enabled == value)
                {
                    return;
                }
                m_Enabled = value;
                if (this is MonoBehaviour mb)
                {
                    Scene.Refresh(mb);
                }
            }
        }
    }
}

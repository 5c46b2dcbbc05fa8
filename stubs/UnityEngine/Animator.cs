// Stand-in for Unity's Animator (UnityEngine can't be had here): the parameters are kept, nothing is animated.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        readonly Dictionary<string, object> m_Parameters = new Dictionary<string, object>();

        public void SetBool(string name, bool value)
        {
            m_Parameters[name] = value;
        }

        public void SetInteger(string name, int value)
        {
            m_Parameters[name] = value;
        }

        public int GetInteger(string name)
        {
            object value;
            return m_Parameters.TryGetValue(name, out value) ? (int)value : 0;
        }
    }
}

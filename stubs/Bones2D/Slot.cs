// Stand-in for Bones2D's Slot (namespace Bones2D): a place on an armature holding several
// alternative displays, the children of its transform; displayIndex shows the one at that index
// and hides the others (-1 hides them all).
using UnityEngine;

namespace Bones2D
{
    public partial class Slot : MonoBehaviour
    {
        [SerializeField]
        private int m_DisplayIndex;

        public int displayIndex
        {
            get { return m_DisplayIndex; }
            set
            {
                m_DisplayIndex = value;
                Transform t = transform;
                for (int i = 0; i < t.childCount; i++)
                {
                    t.GetChild(i).gameObject.SetActive(i == value);
                }
            }
        }
    }
}

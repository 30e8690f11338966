// Stand-in for the Anima2D plug-in: bones and sprite-mesh instances. Nothing is skinned or drawn;
// an instance keeps its mesh, colour and sorting order.
using UnityEngine;

namespace Anima2D
{
    public class Bone2D : MonoBehaviour
    {
    }

    public class SpriteMesh : ScriptableObject
    {
    }

    public class SpriteMeshInstance : MonoBehaviour
    {
        [SerializeField] private SpriteMesh m_SpriteMesh;
        [SerializeField] private Color m_Color = Color.white;
        [SerializeField] private int m_SortingOrder;

        public SpriteMesh spriteMesh
        {
            get { return m_SpriteMesh; }
            set { m_SpriteMesh = value; }
        }

        public Color color
        {
            get { return m_Color; }
            set { m_Color = value; }
        }

        public int sortingOrder
        {
            get { return m_SortingOrder; }
            set { m_SortingOrder = value; }
        }
    }
}

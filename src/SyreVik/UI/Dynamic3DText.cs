using UnityEngine;

namespace SyreVik.UI
{
    /// <summary>
    /// A 3D text label over a TextMesh.
    /// </summary>
    public class Dynamic3DText : MonoBehaviour
    {
        public TextMesh TextMesh;

        public string Text
        {
            get { return TextMesh.text; }
            set { TextMesh.text = value; }
        }

        public Color TextColor
        {
            get { return TextMesh.color; }
            set { TextMesh.color = value; }
        }
    }
}

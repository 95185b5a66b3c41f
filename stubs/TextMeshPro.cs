// Stand-in for TextMesh Pro's text component (TMPro.TextMeshPro): the text, its size and its transform; nothing is drawn.
using UnityEngine;

namespace TMPro
{
    public class TextMeshPro : Component
    {
        public string text = string.Empty;
        public float fontSize = 10f;

        public RectTransform rectTransform => transform as RectTransform;
    }
}

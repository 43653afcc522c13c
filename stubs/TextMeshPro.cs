// Stand-in for TextMeshPro's UI text component: it keeps its text.
using UnityEngine;

namespace TMPro
{
    public class TextMeshProUGUI : Behaviour
    {
        public string text = "";
    }
}

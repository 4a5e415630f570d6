// Stand-in for the Unity engine (UnityEngine.Material): holds the colours set on it; no drawing.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Material : Object
    {
        private Dictionary<string, Color> mColors = new Dictionary<string, Color>();

        public Material()
        {
        }

        public Material(Material source)
        {
            name = source.name;
            mColors = new Dictionary<string, Color>(source.mColors);
        }

        public void SetColor(string name, Color color)
        {
            mColors[name] = color;
        }

        public Color GetColor(string name)
        {
            Color c;
            return mColors.TryGetValue(name, out c) ? c : new Color(0f, 0f, 0f, 0f);
        }
    }
}

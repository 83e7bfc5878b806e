// Plain stand-in for Unity's UI widgets and layout (UnityEngine.UI): lays out and draws nothing, keeps the values set.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class InputField : UIBehaviour
    {
        public string text = "";
    }

    public class Slider : UIBehaviour
    {
        public float value;
    }

    public class GridLayoutGroup : UIBehaviour
    {
        public Vector2 cellSize = new Vector2(100f, 100f);
    }
}

// Stand-in for Unity's UI packages, written for this project: UnityEngine.UI, UnityEngine.Events,
// UnityEngine.EventSystems, TextMeshPro (TMPro), the Visual Effect Graph (UnityEngine.VFX) and the
// NaughtyAttributes inspector attributes. The parts keep their values for the host to read; nothing
// is drawn.
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        readonly List<UnityAction> listeners = new List<UnityAction>();
        public void AddListener(UnityAction call) => listeners.Add(call);
        public void Invoke()
        {
            foreach (var l in listeners.ToArray()) l();
        }
    }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem : Behaviour { }
}

namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color = Color.white;
    }

    public class Image : Graphic
    {
        public float fillAmount = 1f;
    }

    public class Button : Behaviour
    {
        public Events.UnityEvent onClick = new Events.UnityEvent();
        public bool interactable = true;
        public Image image;
    }

    public class Slider : Behaviour
    {
        public float maxValue = 1f;
        public float value;
    }
}

namespace TMPro
{
    public class TextMeshProUGUI : UnityEngine.UI.Graphic
    {
        public string text = "";
    }

    public class TMP_Dropdown : UnityEngine.Behaviour
    {
        public int value;
    }
}

namespace UnityEngine.VFX
{
    public class VisualEffect : Behaviour
    {
        [SerializeField] Dictionary<string, float> floats = new Dictionary<string, float>();
        public void SetFloat(string name, float value) => floats[name] = value;
        public float GetFloat(string name) => floats.TryGetValue(name, out var v) ? v : 0f;
    }
}

namespace NaughtyAttributes
{
    public class ReadOnlyAttribute : System.Attribute { }
    public class ButtonAttribute : System.Attribute { }
}

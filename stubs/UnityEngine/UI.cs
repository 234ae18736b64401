// Stand-in for UnityEngine.UI: Text, Image, Button, InputField and ScrollRect as plain data.
namespace UnityEngine.UI
{
    public abstract class Graphic : Behaviour
    {
        public Color color { get; set; } = Color.white;
    }

    public class Text : Graphic
    {
        public string text { get; set; } = string.Empty;
    }

    public class Image : Graphic
    {
        public Sprite sprite { get; set; }
    }

    public class Selectable : Behaviour
    {
        public bool interactable { get; set; } = true;
    }

    public class Button : Selectable { }

    /// <summary>Setting text shows it in the field's Text, as the field's text component does.</summary>
    public class InputField : Selectable
    {
        internal Text textComponent;
        string value = string.Empty;

        public string text
        {
            get => value;
            set
            {
                this.value = value;
                if (textComponent != null) textComponent.text = value;
            }
        }
    }

    public class ScrollRect : Behaviour
    {
        public float verticalNormalizedPosition { get; set; } = 1f;
    }
}

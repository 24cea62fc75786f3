// Stand-in for UnityEngine.UI: the widgets keep their state and raise their events; nothing is drawn
// (Unity is not on this machine).
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    /// <summary>
    /// Any pointer button flips it here, with no interactable check, unlike Unity.
    /// </summary>
    public abstract class Graphic : MonoBehaviour
    {
        Color colorField = Color.white;
        public Color color { get { return colorField; } set { colorField = value; } }
    }

    public class Text : Graphic
    {
        string textField = "";
        public string text { get { return textField; } set { textField = value ?? ""; } }
    }

    public class Image : Graphic
    {
        public Sprite sprite;
    }

    public class RawImage : Graphic
    {
        public Texture texture;
    }

    public class Scrollbar : MonoBehaviour
    {
        public float value;
    }

    public class ScrollRect : MonoBehaviour
    {
        public class ScrollRectEvent : UnityEvent<Vector2> { }

        float verticalField = 1f;

        public RectTransform content;
        public bool horizontal = true;
        public ScrollRectEvent onValueChanged = new ScrollRectEvent();

        /// <summary>0 is the bottom; a change raises onValueChanged(new Vector2(0, value)).</summary>
        public float verticalNormalizedPosition
        {
            get { return verticalField; }
            // Here the value is only stored; Unity's setter also moves the content.
            set
            {
                if (verticalField == value) return;
                verticalField = value;
                onValueChanged.Invoke(new Vector2(0, value));
            }
        }
    }

    public class InputField : MonoBehaviour
    {
        string textField = "";
        public string text { get { return textField; } set { textField = value ?? ""; } }
    }

    /// <summary>A click flips isOn; a change raises onValueChanged.</summary>
    public class Toggle : MonoBehaviour, IPointerClickHandler
    {
        public class ToggleEvent : UnityEvent<bool> { }

        bool isOnField;
        public ToggleEvent onValueChanged = new ToggleEvent();

        public bool isOn
        {
            get { return isOnField; }
            set
            {
                if (isOnField == value) return;
                isOnField = value;
                onValueChanged.Invoke(value);
            }
        }

        public void OnPointerClick(PointerEventData eventData)
        {
            if (isActiveAndEnabled) isOn = !isOn;
        }
    }

    /// <summary>A click on an active, enabled button invokes onClick.</summary>
    public class Button : MonoBehaviour, IPointerClickHandler
    {
        public class ButtonClickedEvent : UnityEvent { }

        public ButtonClickedEvent onClick = new ButtonClickedEvent();

        /// <summary>
        /// Any pointer button clicks here and interactable is not checked; Unity takes only a left
        /// click on an interactable button.
        /// </summary>
        public void OnPointerClick(PointerEventData eventData)
        {
            if (isActiveAndEnabled) onClick.Invoke();
        }
    }
}

// Part of the stand-in for the Unity engine: UnityEngine.UI (uGUI components as state, with no layout or rendering).
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public abstract class Graphic : UIBehaviour
    {
        Color m_Color = Color.white;
        // A change marks the graphic for redraw, which asks the engine whether it is active.
        public virtual Color color { get { return m_Color; } set { if (m_Color != value) CheckAlive(); m_Color = value; } }
    }

    public abstract class MaskableGraphic : Graphic { }

    public class Image : MaskableGraphic
    {
        public Sprite sprite { get; set; }
    }

    public class RawImage : MaskableGraphic
    {
        public Texture texture { get; set; }
    }

    public class Text : MaskableGraphic
    {
        string m_Text = "";
        public virtual string text { get { return m_Text; } set { m_Text = value ?? ""; } }
    }

    public class Selectable : UIBehaviour
    {
        public bool interactable { get; set; } = true;

        // Interactable, and no CanvasGroup on this object or a parent forbids interaction.
        public virtual bool IsInteractable()
        {
            if (!interactable) return false;
            for (var t = transform; t != null; t = t.parent)
                foreach (var group in t.GetComponents<CanvasGroup>())
                    if (!group.interactable) return false;
            return true;
        }
    }

    public class Button : Selectable, IPointerClickHandler
    {
        public class ButtonClickedEvent : UnityEvent { }

        ButtonClickedEvent m_OnClick = new ButtonClickedEvent();
        public ButtonClickedEvent onClick { get { return m_OnClick; } set { m_OnClick = value; } }

        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (eventData != null && eventData.button != PointerEventData.InputButton.Left) return;
            if (!IsActive() || !IsInteractable()) return;
            m_OnClick.Invoke();
        }
    }

    public class CanvasScaler : UIBehaviour
    {
        public Vector2 referenceResolution { get; set; } = new Vector2(800, 600);
    }

    public class LayoutElement : UIBehaviour
    {
        float m_PreferredWidth = -1;
        // A change marks the layout for rebuild, which asks the engine whether it is active.
        public virtual float preferredWidth { get { return m_PreferredWidth; } set { if (m_PreferredWidth != value) CheckAlive(); m_PreferredWidth = value; } }
    }

    [RequireComponent(typeof(Canvas))]
    public class GraphicRaycaster : UIBehaviour { }

    public abstract class BaseVertexEffect : UIBehaviour
    {
        public abstract void ModifyVertices(List<UIVertex> verts);
    }
}

namespace UnityEngine
{
    // Canvas and UIVertex live in UnityEngine, as in Unity.
    public class Canvas : Behaviour { }

    public struct UIVertex
    {
        public Vector3 position;
        public Color32 color;
    }
}

// Part of the stand-in for the Unity engine: Camera (its object gets OnPreRender / OnPostRender each frame around an
// empty render) and CanvasGroup (alpha and the flags clicks and Selectable read).
namespace UnityEngine
{
    public sealed class Camera : Behaviour
    {
        public Color backgroundColor = new Color(0.19215687f, 0.3019608f, 0.4745098f, 0f);
    }

    public sealed class CanvasGroup : Component
    {
        public float alpha = 1f;
        public bool interactable = true;
        public bool blocksRaycasts = true;
    }
}

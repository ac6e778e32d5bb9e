// Stand-in for the Unity engine's Input (plain, in-process): the host sets the mouse; a press raycasts from Camera.main and sends OnMouseDown/OnMouseDrag/OnMouseUp to the object hit, as Unity does.
namespace UnityEngine
{
    public static class Input
    {
        public static Vector3 mousePosition;
        static bool want, held, down;
        static GameObject target;

        // Host: press (true) or release (false) the left button; takes effect at the next frame.
        public static void SetMouseButton(bool pressed) { want = pressed; Physics.Hook(); }
        public static bool GetMouseButtonDown(int button) => button == 0 && down;

        internal static void Roll()
        {
            down = want && !held;
            bool up = held && !want;
            held = want;
            if (down)
            {
                var cam = Camera.main;
                target = cam != null && Physics.Raycast(cam.ScreenPointToRay(mousePosition), out var hit) ? hit.collider.gameObject : null;
                Send("OnMouseDown");
            }
            else if (held) Send("OnMouseDrag");
            else if (up) { Send("OnMouseUp"); target = null; }
        }
        static void Send(string method)
        {
            if (target == null) return;
            foreach (var mb in target.GetComponents<MonoBehaviour>()) if (mb != null) Engine.Call(mb, method);
        }
    }
}

// Stand-in for the Unity engine's UnityEngine.UI namespace: src/ only imports it (its UI is NGUI); one plain type keeps the namespace present.
namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text;
    }
}

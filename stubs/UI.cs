// Stand-in for Unity's UI (UnityEngine.UI): only the member the project calls.
namespace UnityEngine.UI
{
    public class Button : MonoBehaviour
    {
        public bool interactable = true;
    }
}

// Stand-in for TextMeshPro (TMPro): a UI text that keeps its string.
namespace TMPro
{
    /// <summary>
    /// A UI label.
    /// </summary>
    public class TextMeshProUGUI : UnityEngine.Component
    {
        public string text;
    }
}

// Stand-in for TextMesh Pro: a text component that holds what it would draw.
namespace TMPro
{
    public class TextMeshProUGUI : UnityEngine.UI.Graphic
    {
        public string text = "";
        public int maxVisibleCharacters = 99999;
        public void SetText(string format, float arg) => text = string.Format(format, arg);
    }
}

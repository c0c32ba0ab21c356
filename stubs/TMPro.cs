// Stand-in for TextMesh Pro, not TextMesh Pro: a text only holds whether it is shown.
namespace TMPro;

public class TextMeshProUGUI : UnityEngine.Behaviour { }

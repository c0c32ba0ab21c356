// Stand-in for Unity's UI package, not Unity: an image holds its state and draws nothing.
namespace UnityEngine.UI;

public class Image : Behaviour { public float fillAmount = 1; }

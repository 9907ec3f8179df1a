// Stand-in for the Unity UI Extensions package: UICircle, a filled circle graphic; it keeps its state and draws nothing. Called members only.
namespace UnityEngine.UI
{
	public class UICircle : MaskableGraphic
	{
		public int resolution;
	}
}

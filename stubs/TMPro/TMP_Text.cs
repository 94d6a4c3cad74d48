// Stand-in for TMPro.TMP_Text (TextMeshPro): keeps its text, colour, size and alignment verbatim.
using UnityEngine.UI;

namespace TMPro
{
	public abstract class TMP_Text : Graphic
	{
		public virtual string text { get; set; } = "";
		public float fontSize = 36;
		public TextAlignmentOptions alignment = TextAlignmentOptions.TopLeft;
	}
}

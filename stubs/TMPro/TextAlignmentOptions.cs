// Stand-in for TMPro.TextAlignmentOptions (TextMeshPro).
namespace TMPro
{
	public enum TextAlignmentOptions { TopLeft, Center, MidlineLeft, MidlineRight }
}

// Stand-in for the Mad.Commons namespace (Mad Pixel Machine commons), which src only imports.
namespace Mad.Commons
{
	internal class MadCommonsMarker { }
}

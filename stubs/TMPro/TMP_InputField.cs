// Stand-in for TMPro.TMP_InputField (TextMeshPro): keeps what is typed into it.
using UnityEngine.UI;

namespace TMPro
{
	public class TMP_InputField : Selectable
	{
		public enum ContentType { Standard, Autocorrected, EmailAddress, Password }

		public string text = "";
		public ContentType contentType;
	}
}

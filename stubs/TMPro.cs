// Stand-in for TextMeshPro (TMPro): texts that show up to maxVisibleCharacters, and the input
// field, with only what the game's scripts and the example call.
using UnityEngine;
using UnityEngine.UI;

namespace TMPro
{
	public enum TextAlignmentOptions
	{
		Center
	}

	public class TMP_TextInfo
	{
		public int characterCount;
	}

	public class TMP_Text : Graphic
	{
		public string text;
		public int maxVisibleCharacters = 99999;
		public float fontSize;
		public TextAlignmentOptions alignment;
		public readonly TMP_TextInfo textInfo = new TMP_TextInfo();

		/// <summary>
		/// Builds the text, so textInfo.characterCount is its length.
		/// </summary>
		public void ForceMeshUpdate()
		{
			textInfo.characterCount = text.Length;
		}
	}

	public class TextMeshProUGUI : TMP_Text
	{
	}

	public class TextMeshPro : TMP_Text
	{
	}

	public class TMP_InputField : MonoBehaviour
	{
		public string text;
	}
}

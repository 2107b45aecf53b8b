/*
 * Cleans a name typed by the player of the characters that the server's status format uses
 * between its values ('_' between the values of a dog, '&' between the dogs, '=' after a key).
 */
public static class UIInputCheckIllegal
{
	private static readonly char[] illegalChars = { '_', '&', '=' };

	/// <summary>
	/// Removes the illegal characters from text, in place, and returns it.
	/// </summary>
	public static string CheckIllegalReflect(ref string text)
	{
		if (string.IsNullOrEmpty(text)) {
			return text;
		}
		for (int i = 0; i < illegalChars.Length; i++) {
			text = text.Replace(illegalChars[i].ToString(), string.Empty);
		}
		return text;
	}
}

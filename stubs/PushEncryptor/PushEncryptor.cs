// Stand-in for PushEncryptor, the game's decryption of its table resources.
// The game's encryption scheme is NOT reproduced and no decoder exists here: Decrypt
// hands the text on unchanged, and the tables this project ships are plain XML (see README.md).
public static class PushEncryptor
{
	public static string Decrypt(string text)
	{
		return text;
	}
}

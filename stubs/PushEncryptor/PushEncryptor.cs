// Stand-in for PushEncryptor, the first commit's decryption of its table resources.
// The first commit's encryption scheme is NOT reproduced and no decoder exists here: Decrypt
// hands the text on unchanged, and the tables this project ships are plain XML (see README.md).
public static class PushEncryptor
{
	public static string Decrypt(string text)
	{
		return text;
	}
}

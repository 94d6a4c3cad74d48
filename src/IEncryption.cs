/// <summary>
/// Encrypts and decrypts the values UEncryptPrefs keeps in PlayerPrefs.
/// </summary>
public interface IEncryption
{
	string Encrypt(string plainText);

	bool TryDecrypt(string cipherText, out string plainText);
}

/*
 * Encrypts strings with DES under a key derived from media, using the random per-message IV as
 * salt, and emits Base64 whose first eight bytes are that IV. TryDecrypt reads the IV back and
 * derives the same key again, so both methods must keep Iterations, key length and this layout in
 * step.
 */
using System;
using System.IO;
using System.Text;
using System.Security.Cryptography;

/// <summary>
/// DES-based encryption with custom Iterations set.
/// </summary>

public class DESEncryption : IEncryption
{
	private const int Iterations = 1000;

	string media = "ENCRYPTION_PASSPHRASE_PLACEHOLDER";

	public string Encrypt( string plainText )
	{
		if ( plainText == null ) throw new ArgumentNullException("plainText");

		var symmetricAlgorithm = new DESCryptoServiceProvider();
		symmetricAlgorithm.GenerateIV();
				
		// Key Generator
		var keyGenerator = new Rfc2898DeriveBytes( media, 
				symmetricAlgorithm.IV, Iterations ); // 1000
		// Eight bytes is the DES key size.
		var key = keyGenerator.GetBytes(8);
				
		using ( var outputStream = new MemoryStream() )
		{
			using ( var cryptoStream = new CryptoStream ( outputStream,
					symmetricAlgorithm.CreateEncryptor(key, symmetricAlgorithm.IV),
					CryptoStreamMode.Write ) )
			{
				// Written directly, ahead of any cipher bytes, so the IV stays readable for
				// decryption.
				outputStream.Write( symmetricAlgorithm.IV, 0, symmetricAlgorithm.IV.Length );
				var plainTextBytes = Encoding.UTF8.GetBytes( plainText );
				cryptoStream.Write( plainTextBytes, 0, plainTextBytes.Length );
				// Padding completes the last block: "150" (3 bytes) becomes 8 cipher bytes, and
				// with the 8-byte IV that is 16 bytes, or 24 Base64 characters.
				cryptoStream.FlushFinalBlock();
				return Convert.ToBase64String( outputStream.ToArray() );
			}
		}
	}
	
	public bool TryDecrypt( string cipherText, out string plainText )
	{
		try
		{
			var cipherData = Convert.FromBase64String( cipherText );
			using ( var inputStream = new MemoryStream( cipherData ) )
			{
				// DESCryptoServiceProvider
				var symmetricAlgorithm = new DESCryptoServiceProvider();
				var initializationVector = new byte[8];

				// read the initialization vector from the start of the data
				inputStream.Read( initializationVector, 0, initializationVector.Length );	
				
				// Key Generator
				var keyGenerator = new Rfc2898DeriveBytes( media, initializationVector, 
								Iterations ); // 1000
				var key = keyGenerator.GetBytes(8);
				
				using ( var cryptoStream = new CryptoStream( inputStream,
					symmetricAlgorithm.CreateDecryptor( key, initializationVector ),
					CryptoStreamMode.Read ) )
				{
					using ( var sr = new StreamReader( cryptoStream ) )
					{
						plainText = sr.ReadToEnd();
						return true;
					}
				}
			}
		}
		catch ( Exception exception )
		{
			Console.WriteLine( exception );
			// Any failure, from bad Base64 to a wrong key or bad padding, yields empty text and
			// false.
			plainText = String.Empty;
			return false;
		}
	}
}

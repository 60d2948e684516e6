/*
 * Converts strings to and from Base64 text with DES in ECB mode and PKCS7 padding. Encrypt writes
 * the input's bytes through an encrypting CryptoStream into memory and Base64-encodes the result.
 * Decrypt reverses this: it decodes the Base64, reads through a decrypting stream and decodes the
 * bytes as ASCII. Each method builds its own provider with the same settings, so a string only
 * round-trips when both sides use the same mode, padding and key.
 */
using UnityEngine;
using System.Security.Cryptography;
using System.Text;
using System.IO;
using System;

/*
 Crypto provides 2 static methods for the encryption and decryption of data. 
*/
public class Crypto : MonoBehaviour
{
	/// <summary>
	/// Decrypt the specified encryptedString.
	/// </summary>
	/// <param name="encryptedString">Encrypted string.</param>  
	public static string Decrypt(string encryptedString)
	{
		DESCryptoServiceProvider cryptoProvider = new DESCryptoServiceProvider();
		cryptoProvider.Mode = CipherMode.ECB;
		cryptoProvider.Padding = PaddingMode.PKCS7;
		cryptoProvider.Key = Encoding.ASCII.GetBytes("CHANGEME");
		// FromBase64String throws FormatException on text that is not valid Base64, and damaged
		// ciphertext typically fails the padding check and throws a CryptographicException while
		// being read.
		using (MemoryStream memoryStream = new MemoryStream(Convert.FromBase64String(encryptedString)))
		{
			using (CryptoStream cryptoStream = new CryptoStream(memoryStream, cryptoProvider.CreateDecryptor(), CryptoStreamMode.Read))
			{
				using (StreamReader reader = new StreamReader(cryptoStream, Encoding.ASCII))
				{
					return reader.ReadToEnd();
				}
			}
		}
	}

	/// <summary>
	/// Encrypt the specified decryptedString.
	/// </summary>
	/// <param name="decryptedString">Decrypted string.</param>
	public static string Encrypt(string decryptedString)
	{
		DESCryptoServiceProvider cryptoProvider = new DESCryptoServiceProvider();
		cryptoProvider.Mode = CipherMode.ECB;
		cryptoProvider.Padding = PaddingMode.PKCS7;
		cryptoProvider.Key = Encoding.ASCII.GetBytes("CHANGEME");
		using (MemoryStream memoryStream = new MemoryStream())
		{
			using (CryptoStream cryptoStream = new CryptoStream(memoryStream, cryptoProvider.CreateEncryptor(), CryptoStreamMode.Write))
			{
				byte[] bytes = Encoding.Default.GetBytes(decryptedString);
				cryptoStream.Write(bytes, 0, bytes.Length);
				// FlushFinalBlock pads and writes the last block, so it must run before the memory
				// stream is read, or the result would lack that block.
				cryptoStream.FlushFinalBlock();
				return Convert.ToBase64String(memoryStream.ToArray());
			}
		}
	}
}

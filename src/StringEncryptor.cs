/*
 * Encrypts save strings with AES in CBC mode and encodes them as Base64. The key is the SHA-256 of
 * a fixed text, 32 bytes for AES-256, and the IV is the MD5 of another, 16 bytes or one block.
 * Decrypt throws on bad Base64 or bad padding.
 */
using System;
using System.Security.Cryptography;
using System.Text;

/// <summary>
/// セーブデータ文字列の暗号化 (AES-256-CBC, Base64)
/// </summary>
public static class StringEncryptor
{
	static readonly byte[] Key = SHA256.HashData(Encoding.UTF8.GetBytes("bonsai-save-data-key"));
	static readonly byte[] IV = MD5.HashData(Encoding.UTF8.GetBytes("bonsai-save-data-iv"));

	public static string Encrypt(string src)
	{
		using (var aes = Aes.Create())
		{
			aes.Key = Key;
			return Convert.ToBase64String(aes.EncryptCbc(Encoding.UTF8.GetBytes(src), IV));
		}
	}

	public static string Decrypt(string src)
	{
		using (var aes = Aes.Create())
		{
			aes.Key = Key;
			return Encoding.UTF8.GetString(aes.DecryptCbc(Convert.FromBase64String(src), IV));
		}
	}
}

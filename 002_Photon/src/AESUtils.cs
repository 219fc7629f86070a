/*
 * AES text coding for saved data: the key comes from the app key and a unique (device) key, and
 * each coded text carries its own random IV. Decoding with other keys throws.
 */
using System;
using System.Security.Cryptography;
using System.Text;

public static class AESUtils
{
	public static string Encode(string text, string appKey, string uniqueKey)
	{
		using (var aes = create(appKey, uniqueKey)) {
			aes.GenerateIV();
			byte[] data = aes.EncryptCbc(Encoding.UTF8.GetBytes(text), aes.IV);
			byte[] result = new byte[aes.IV.Length + data.Length];
			aes.IV.CopyTo(result, 0);
			data.CopyTo(result, aes.IV.Length);
			return Convert.ToBase64String(result);
		}
	}

	public static string Decode(string text, string appKey, string uniqueKey)
	{
		using (var aes = create(appKey, uniqueKey)) {
			byte[] data = Convert.FromBase64String(text);
			byte[] iv = new byte[16];
			Array.Copy(data, iv, iv.Length);
			byte[] plain = aes.DecryptCbc(new ReadOnlySpan<byte>(data, iv.Length, data.Length - iv.Length), iv);
			return Encoding.UTF8.GetString(plain);
		}
	}

	static Aes create(string appKey, string uniqueKey)
	{
		var aes = Aes.Create();
		aes.Key = SHA256.HashData(Encoding.UTF8.GetBytes(appKey + uniqueKey));
		return aes;
	}
}

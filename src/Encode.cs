using System;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;

/// <summary>
/// Hashing and encoding of text sent to the data server and written to the save file. Created
/// with ScriptableObject.CreateInstance and destroyed after use.
/// </summary>
public class Encode : ScriptableObject
{
	// Key for the save file's lines
	private string bumpkinKey = "BumpkinData";

	/// <summary>
	/// Lower-case hex md5 of the UTF-8 text.
	/// </summary>
	public string Md5Sum(string text)
	{
		byte[] hash = MD5.Create().ComputeHash(Encoding.UTF8.GetBytes(text));

		StringBuilder result = new StringBuilder();
		foreach (byte b in hash)
		{
			result.Append(b.ToString("x2"));
		}

		return result.ToString();
	}

	/// <summary>
	/// XORs the UTF-8 text with the key and writes it as base64; running the same XOR on the
	/// decoded bytes with the same key gives the text back.
	/// </summary>
	public string Encrypt(string text, string key)
	{
		return Convert.ToBase64String(XorWithKey(Encoding.UTF8.GetBytes(text), key));
	}

	/// <summary>
	/// One line of the save file, written as Encrypt with the save file's key.
	/// </summary>
	public string BumpkinEncrypt(string line)
	{
		return Encrypt(line, bumpkinKey);
	}

	/// <summary>
	/// Reverses BumpkinEncrypt.
	/// </summary>
	public string BumpkinDecrypt(string line)
	{
		return Encoding.UTF8.GetString(XorWithKey(Convert.FromBase64String(line), bumpkinKey));
	}

	private byte[] XorWithKey(byte[] data, string key)
	{
		byte[] keyBytes = Encoding.UTF8.GetBytes(key);

		for (int i = 0; i < data.Length; i++)
		{
			data[i] = (byte)(data[i] ^ keyBytes[i % keyBytes.Length]);
		}

		return data;
	}
}

using UnityEngine;
using System;
using System.Globalization;
using System.Security.Cryptography;
using System.Text;

/// <summary>
/// Encryption used by EzPrefs: each value is written as invariant text, encrypted with AES-256
/// (CBC, PKCS7) under a key and IV derived in code, and stored as Base64. The IV is fixed so the
/// same text always gives the same output; EzPrefs relies on that to find encrypted keys again.
/// Malformed input (not Base64, wrong padding, wrong number of parts, not a number) is logged and
/// gives the type's default (an empty string for strings).
/// </summary>
public class EzCrypto
{
	#region Properties

	private const string PASSPHRASE = "EzCrypto.Snake.Prefs";

	private static readonly byte[] key = SHA256.HashData(Encoding.UTF8.GetBytes(PASSPHRASE));

	private static readonly byte[] iv = System.Security.Cryptography.MD5.HashData(Encoding.UTF8.GetBytes(PASSPHRASE + ".iv"));

	#endregion

	#region Private Methods

	private static Aes CreateAes()
	{
		Aes aes = Aes.Create();
		aes.Key = EzCrypto.key;
		return aes;
	}

	private static string Join(params float[] values)
	{
		string[] parts = new string[values.Length];
		for (int i = 0; i < values.Length; i++)
		{
			parts[i] = values[i].ToString("R", CultureInfo.InvariantCulture);
		}
		return string.Join(",", parts);
	}

	/// <summary>
	/// Decrypts text written by Join; returns null (after logging) unless it holds exactly count
	/// numbers.
	/// </summary>
	private static float[] DecryptFloats(string encryptedValue, int count, string typeName)
	{
		string text = EzCrypto.DecryptString(encryptedValue);
		if (string.IsNullOrEmpty(text))
		{
			return null;
		}
		string[] parts = text.Split(',');
		float[] values = new float[count];
		if (parts.Length != count)
		{
			Debug.LogWarning("Invalid encrypted " + typeName + ": " + text);
			return null;
		}
		for (int i = 0; i < count; i++)
		{
			if (!float.TryParse(parts[i], NumberStyles.Float, CultureInfo.InvariantCulture, out values[i]))
			{
				Debug.LogWarning("Invalid encrypted " + typeName + ": " + text);
				return null;
			}
		}
		return values;
	}

	#endregion

	#region Public Methods

	public static string EncryptString(string value)
	{
		using (Aes aes = EzCrypto.CreateAes())
		{
			byte[] plain = Encoding.UTF8.GetBytes(value ?? string.Empty);
			return Convert.ToBase64String(aes.EncryptCbc(plain, EzCrypto.iv));
		}
	}

	public static string DecryptString(string encryptedValue)
	{
		try
		{
			using (Aes aes = EzCrypto.CreateAes())
			{
				byte[] cipher = Convert.FromBase64String(encryptedValue);
				return Encoding.UTF8.GetString(aes.DecryptCbc(cipher, EzCrypto.iv));
			}
		}
		catch (Exception e) when (e is FormatException || e is CryptographicException || e is ArgumentNullException)
		{
			Debug.LogWarning("Invalid encrypted string: " + encryptedValue);
			return string.Empty;
		}
	}

	public static string EncryptFloat(float value)
	{
		return EzCrypto.EncryptString(EzCrypto.Join(value));
	}

	public static float DecryptFloat(string encryptedValue)
	{
		float[] values = EzCrypto.DecryptFloats(encryptedValue, 1, "float");
		return values == null ? 0f : values[0];
	}

	public static string EncryptInt(int value)
	{
		return EzCrypto.EncryptString(value.ToString(CultureInfo.InvariantCulture));
	}

	public static int DecryptInt(string encryptedValue)
	{
		string text = EzCrypto.DecryptString(encryptedValue);
		int value;
		if (!int.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out value))
		{
			Debug.LogWarning("Invalid encrypted int: " + text);
			return 0;
		}
		return value;
	}

	public static string EncryptBool(bool value)
	{
		return EzCrypto.EncryptString(value ? "1" : "0");
	}

	public static bool DecryptBool(string encryptedValue)
	{
		string text = EzCrypto.DecryptString(encryptedValue);
		if (text != "1" && text != "0")
		{
			Debug.LogWarning("Invalid encrypted bool: " + text);
			return false;
		}
		return text == "1";
	}

	public static string EncryptColor(Color value)
	{
		return EzCrypto.EncryptString(EzCrypto.Join(value.r, value.g, value.b, value.a));
	}

	public static Color DecryptColor(string encryptedValue)
	{
		float[] v = EzCrypto.DecryptFloats(encryptedValue, 4, "Color");
		return v == null ? default(Color) : new Color(v[0], v[1], v[2], v[3]);
	}

	public static string EncryptVector2(Vector2 value)
	{
		return EzCrypto.EncryptString(EzCrypto.Join(value.x, value.y));
	}

	public static Vector2 DecryptVector2(string encryptedValue)
	{
		float[] v = EzCrypto.DecryptFloats(encryptedValue, 2, "Vector2");
		return v == null ? default(Vector2) : new Vector2(v[0], v[1]);
	}

	public static string EncryptVector3(Vector3 value)
	{
		return EzCrypto.EncryptString(EzCrypto.Join(value.x, value.y, value.z));
	}

	public static Vector3 DecryptVector3(string encryptedValue)
	{
		float[] v = EzCrypto.DecryptFloats(encryptedValue, 3, "Vector3");
		return v == null ? default(Vector3) : new Vector3(v[0], v[1], v[2]);
	}

	public static string EncryptRect(Rect value)
	{
		return EzCrypto.EncryptString(EzCrypto.Join(value.x, value.y, value.width, value.height));
	}

	public static Rect DecryptRect(string encryptedValue)
	{
		float[] v = EzCrypto.DecryptFloats(encryptedValue, 4, "Rect");
		return v == null ? default(Rect) : new Rect(v[0], v[1], v[2], v[3]);
	}

	/// <summary>
	/// Centre then full size, six numbers.
	/// </summary>
	public static string EncryptBounds(Bounds value)
	{
		return EzCrypto.EncryptString(EzCrypto.Join(value.center.x, value.center.y, value.center.z, value.size.x, value.size.y, value.size.z));
	}

	public static Bounds DecryptBounds(string encryptedValue)
	{
		float[] v = EzCrypto.DecryptFloats(encryptedValue, 6, "Bounds");
		return v == null ? default(Bounds) : new Bounds(new Vector3(v[0], v[1], v[2]), new Vector3(v[3], v[4], v[5]));
	}

	/// <summary>
	/// MD5 of the UTF-8 bytes as 32 lower-case hex digits.
	/// </summary>
	public static string MD5(string value)
	{
		byte[] hash = System.Security.Cryptography.MD5.HashData(Encoding.UTF8.GetBytes(value ?? string.Empty));
		return Convert.ToHexStringLower(hash);
	}

	#endregion
}

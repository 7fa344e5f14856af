/*
 * Wraps Unity's PlayerPrefs so that floats, ints, strings, bools, colors, vectors, rects, bounds,
 * enums, date-times and time spans can be saved and read under a string key, optionally encrypted.
 * Each Set method either writes the value plainly or, when encrypt is true, stores a string made
 * of a type tag plus EzCrypto's output under a key made of KEY_PREFIX plus the encrypted name.
 * Plain values are stored natively for float and int, as 1/0 for bool, and as invariant-culture
 * comma-separated text for the Unity structs. The matching Get method must be called with the same
 * encrypt flag, because the two modes use different PlayerPrefs keys and formats. Enum, DateTime
 * and TimeSpan values are turned into text and go through SetString and GetString.
 */
using UnityEngine;
using System;
using System.Text;

/// <summary>
/// Helper class for saving and loading data to/from PlayerPrefs.
/// Supports saving and loading a variety of different types of data.
/// Can also encrypt and decrypt values as well as the saved key.
/// </summary>
public class EzPrefs
{
	#region Properties

	private const bool safeMode = false;
	
	/// <summary>
	/// Marks a PlayerPrefs key produced by EncryptKey; DecryptKey strips exactly its 4 characters.
	/// </summary>
	private const string KEY_PREFIX = "KEY-";
	/// <summary>
	/// Each value tag goes in front of the EzCrypto output; no tag is a prefix of another, so a
	/// StartsWith test for one type never matches another type's tag.
	/// </summary>
	private const string FLOAT_PREFIX = ":float:";
	private const string INT_PREFIX = ":int:";
	private const string STRING_PREFIX = ":string:";
	private const string BOOL_PREFIX = ":bool:";
	private const string COLOR_PREFIX = ":Color:";
	private const string VECTOR2_PREFIX = ":Vector2:";
	private const string VECTOR3_PREFIX = ":Vector3:";
	private const string RECT_PREFIX = ":Rect:";
	private const string BOUNDS_PREFIX = ":Bounds:";
	#endregion
	
	#region Private Methods
	
	/// <summary>
	/// Reports whether a stored key or value carries the given tag; the test is case-sensitive and
	/// looks only at the start of the string.
	/// </summary>
	private static bool IsEncryptedKey(string encryptedKey)
	{
		return encryptedKey.StartsWith(EzPrefs.KEY_PREFIX);
	}

	private static bool IsEncryptedFloat(string encryptedValue)
	{		
		return encryptedValue.StartsWith(EzPrefs.FLOAT_PREFIX);
	}
	
	private static bool IsEncryptedInt(string encryptedValue)
	{		
		return encryptedValue.StartsWith(EzPrefs.INT_PREFIX);
	}
	
	private static bool IsEncryptedString(string encryptedValue)
	{		
		return encryptedValue.StartsWith(EzPrefs.STRING_PREFIX);
	}
	
	private static bool IsEncryptedBool(string encryptedValue)
	{		
		return encryptedValue.StartsWith(EzPrefs.BOOL_PREFIX);
	}
	
	private static bool IsEncryptedColor(string encryptedValue)
	{		
		return encryptedValue.StartsWith(EzPrefs.COLOR_PREFIX);
	}
	
	private static bool IsEncryptedVector2(string encryptedValue)
	{		
		return encryptedValue.StartsWith(EzPrefs.VECTOR2_PREFIX);
	}
	
	private static bool IsEncryptedVector3(string encryptedValue)
	{		
		return encryptedValue.StartsWith(EzPrefs.VECTOR3_PREFIX);
	}
	
	private static bool IsEncryptedRect(string encryptedValue)
	{		
		return encryptedValue.StartsWith(EzPrefs.RECT_PREFIX);
	}
	
	private static bool IsEncryptedBounds(string encryptedValue)
	{		
		return encryptedValue.StartsWith(EzPrefs.BOUNDS_PREFIX);
	}
	
	/// <summary>
	/// The Encrypt helpers build the form the Set methods store: the tag followed by EzCrypto's
	/// string for the value.
	/// </summary>
	private static string EncryptKey(string key)
	{
		// An encrypted key can be found again only as long as EzCrypto.EncryptString gives the
		// same output for the same name on every call.
		return EzPrefs.KEY_PREFIX + EzCrypto.EncryptString(key);
	}
	
	private static string EncryptFloat(float value)
	{
		return EzPrefs.FLOAT_PREFIX + EzCrypto.EncryptFloat(value);
	}
		
	private static string EncryptInt(int value)
	{
		return EzPrefs.INT_PREFIX + EzCrypto.EncryptInt(value);
	}		
		
	private static string EncryptString(string value)
	{
		return EzPrefs.STRING_PREFIX + EzCrypto.EncryptString(value);
	}		
	
	private static string EncryptBool(bool value)
	{
		return EzPrefs.BOOL_PREFIX + EzCrypto.EncryptBool(value);
	}		
		
	private static string EncryptColor(Color value)
	{
		return EzPrefs.COLOR_PREFIX + EzCrypto.EncryptColor(value);
	}		
	
	private static string EncryptVector2(Vector2 value)
	{
		return EzPrefs.VECTOR2_PREFIX + EzCrypto.EncryptVector2(value);
	}
	
	private static string EncryptVector3(Vector3 value)
	{
		return EzPrefs.VECTOR3_PREFIX + EzCrypto.EncryptVector3(value);
	}
	
	private static string EncryptRect(Rect value)
	{
		return EzPrefs.RECT_PREFIX + EzCrypto.EncryptRect(value);
	}
	
	private static string EncryptBounds(Bounds value)
	{		
		return EzPrefs.BOUNDS_PREFIX + EzCrypto.EncryptBounds(value);
	}
	
	/// <summary>
	/// The Decrypt helpers expect input that starts with the matching tag and drop that many
	/// characters before passing the rest to EzCrypto; for a float the 7 characters of ":float:"
	/// are removed.
	/// </summary>
	private static string DecryptKey(string encryptedKey)
	{
		return EzCrypto.DecryptString(encryptedKey.Substring(EzPrefs.KEY_PREFIX.Length));
	}
	
	private static float DecryptFloat(string encryptedValue)
	{
		return EzCrypto.DecryptFloat(encryptedValue.Substring(EzPrefs.FLOAT_PREFIX.Length));
	}
	
	private static int DecryptInt(string encryptedValue)
	{
		return EzCrypto.DecryptInt(encryptedValue.Substring(EzPrefs.INT_PREFIX.Length));
	}	
	
	private static string DecryptString(string encryptedValue)
	{
		return EzCrypto.DecryptString(encryptedValue.Substring(EzPrefs.STRING_PREFIX.Length));
	}
	
	private static bool DecryptBool(string encryptedValue)
	{
		return EzCrypto.DecryptBool(encryptedValue.Substring(EzPrefs.BOOL_PREFIX.Length));
	}		
	
	private static Color DecryptColor(string encryptedValue)
	{
		return EzCrypto.DecryptColor(encryptedValue.Substring(EzPrefs.COLOR_PREFIX.Length));
	}
	
	private static Vector2 DecryptVector2(string encryptedValue)
	{
		return EzCrypto.DecryptVector2(encryptedValue.Substring(EzPrefs.VECTOR2_PREFIX.Length));
	}
	
	private static Vector3 DecryptVector3(string encryptedValue)
	{
		return EzCrypto.DecryptVector3(encryptedValue.Substring(EzPrefs.VECTOR3_PREFIX.Length));
	}
	
	private static Rect DecryptRect(string encryptedValue)
	{
		return EzCrypto.DecryptRect(encryptedValue.Substring(EzPrefs.RECT_PREFIX.Length));
	}
	
	private static Bounds DecryptBounds(string encryptedValue)
	{		
		return EzCrypto.DecryptBounds(encryptedValue.Substring(EzPrefs.BOUNDS_PREFIX.Length));
	}
	
	#endregion
	
	#region Public Methods
	
	/// <summary>
	/// Must be given the same encrypt flag used when saving, since encrypted entries live under
	/// KEY_PREFIX plus the encrypted name, not under the plain name.
	/// </summary>
	public static bool HasKey(string key, bool encrypt = false)
	{	
		return PlayerPrefs.HasKey(encrypt ? EzPrefs.EncryptKey(key) : key);
	}
	
	public static void DeleteKey(string key, bool encrypt = false)
	{
		PlayerPrefs.DeleteKey(encrypt ? EzPrefs.EncryptKey(key) : key);
	}
	
	/// <summary>
	/// Clears every PlayerPrefs entry, including ones not written through this class.
	/// </summary>
	public static void DeleteAll()
	{
		PlayerPrefs.DeleteAll();
	}
	
	/// <summary>
	/// Writes pending PlayerPrefs changes to storage now instead of waiting for Unity to do so on
	/// quit.
	/// </summary>
	public static void Save()
	{
		PlayerPrefs.Save();
	}
	
	/// <summary>
	/// Plain mode uses PlayerPrefs' native float slot, while encrypted mode stores a tagged string
	/// under a different key, so a value saved one way cannot be read the other way.
	/// </summary>
	public static void SetFloat(string key, float value, bool encrypt = false)
	{
		if (encrypt)
		{
			// The name is encrypted as well, so neither key nor value appears as plain text in
			// storage.
			PlayerPrefs.SetString(EncryptKey(key), EncryptFloat(value));
		}
		else
		{
			PlayerPrefs.SetFloat(key, value);
		}
	}
	
	public static float GetFloat(string key, float defaultValue = 0, bool encrypt = false)
	{
		if (encrypt)
		{
			// PlayerPrefs.GetString returns an empty string for a missing key, and a value written
			// by EncryptFloat always begins with its tag, so empty here means nothing was saved
			// and the default is returned.
			string data = PlayerPrefs.GetString(EncryptKey(key));
			if (string.IsNullOrEmpty(data))
			{
				return defaultValue;
			}
			return EzPrefs.DecryptFloat(data);			
		}
		return PlayerPrefs.GetFloat(key, defaultValue);
	}
	
	public static void SetInt(string key, int value, bool encrypt = false)
	{
		if (encrypt)
		{
			PlayerPrefs.SetString(EncryptKey(key), EncryptInt(value));
		}
		else
		{
			PlayerPrefs.SetInt(key, value);
		}
	}
	
	public static int GetInt(string key, int defaultValue = 0, bool encrypt = false)
	{
		if (encrypt)
		{
			// Same missing-key test as GetFloat; only the tag and the EzCrypto decoder differ.
			string data = PlayerPrefs.GetString(EncryptKey(key));
			if (string.IsNullOrEmpty(data))
			{
				return defaultValue;
			}
			return EzPrefs.DecryptInt(data);			
		}
		return PlayerPrefs.GetInt(key, defaultValue);
	}
	
	public static void SetString(string key, string value, bool encrypt = false)
	{
		if (encrypt)
		{
			PlayerPrefs.SetString(EncryptKey(key), EncryptString(value));
		}
		else
		{
			PlayerPrefs.SetString(key, value);
		}
	}
	
	public static string GetString(string key, string defaultValue = "", bool encrypt = false)
	{
		if (encrypt)
		{
			string data = PlayerPrefs.GetString(EncryptKey(key));
			if (string.IsNullOrEmpty(data))
			{
				return defaultValue;
			}
			return EzPrefs.DecryptString(data);			
		}
		return PlayerPrefs.GetString(key, defaultValue);
	}
	
	public static void SetBool(string key, bool value, bool encrypt = false)
	{
		if (encrypt)
		{
			PlayerPrefs.SetString(EncryptKey(key), EncryptBool(value));
		}
		else
		{
			// Plain booleans are stored as the ints 1 and 0.
			PlayerPrefs.SetInt(key, value == true ? 1 : 0);
		}
	}
	
	public static bool GetBool(string key, bool defaultValue = false, bool encrypt = false)
	{
		if (encrypt)
		{
			string data = PlayerPrefs.GetString(EncryptKey(key));
			if (string.IsNullOrEmpty(data))
			{
				return defaultValue;
			}
			return EzPrefs.DecryptBool(data);			
		}		
		// The default is mapped to 1 or 0 before the lookup, and only a stored 1 reads as true; a
		// stored 2 or -1 reads as false.
		return PlayerPrefs.GetInt(key, defaultValue == true ? 1 : 0) == 1 ? true : false;
	}
	
	public static void SetColor(string key, Color value, bool encrypt = false)
	{		
		if (encrypt)
		{
			PlayerPrefs.SetString(EncryptKey(key), EncryptColor(value));
		}
		else
		{
			// Components are joined with commas and formatted with the invariant culture so the
			// decimal mark is always a period; under a culture with decimal commas, 0.5 would
			// become "0,5" and add an extra separator. Color(1, 0.5, 0, 1) is stored as
			// "1,0.5,0,1".
			PlayerPrefs.SetString(key, value.r.ToString(System.Globalization.CultureInfo.InvariantCulture) + "," + value.g.ToString(System.Globalization.CultureInfo.InvariantCulture) + "," + value.b.ToString(System.Globalization.CultureInfo.InvariantCulture) + "," + value.a.ToString(System.Globalization.CultureInfo.InvariantCulture));
		}
	}
	
	public static Color GetColor(string key, Color defaultValue = default(Color), bool encrypt = false)
	{
		if (encrypt)
		{
			string data = PlayerPrefs.GetString(EncryptKey(key));
			if (string.IsNullOrEmpty(data))
			{
				return defaultValue;
			}
			return EzPrefs.DecryptColor(data);				
		}
		// Reads the plain comma form; an absent key gives an empty string and so the default.
		string colorString = PlayerPrefs.GetString(key);
		if (string.IsNullOrEmpty(colorString))
		{
			return defaultValue;
		}
		string[] components = colorString.Split(',');
		// Exactly four parts are required, so a stored "1,0.5,0" is logged and rejected;
		// float.Parse throws FormatException if a part is not a number.
		if (components.Length != 4)
		{
			Debug.LogWarning("Invalid color string: " + colorString);
			return default(Color);
		}
		return new Color(float.Parse(components[0], System.Globalization.CultureInfo.InvariantCulture), float.Parse(components[1], System.Globalization.CultureInfo.InvariantCulture), float.Parse(components[2], System.Globalization.CultureInfo.InvariantCulture), float.Parse(components[3], System.Globalization.CultureInfo.InvariantCulture));
	}
	
	public static void SetVector2(string key, Vector2 value, bool encrypt = false)
	{		
		if (encrypt)
		{
			PlayerPrefs.SetString(EncryptKey(key), EncryptVector2(value));
		}
		else
		{
			// Stored as "x,y", so (3, -1.5) becomes "3,-1.5".
			PlayerPrefs.SetString(key, value.x.ToString(System.Globalization.CultureInfo.InvariantCulture) + "," + value.y.ToString(System.Globalization.CultureInfo.InvariantCulture));
		}
	}
	
	public static Vector2 GetVector2(string key, Vector2 defaultValue = default(Vector2), bool encrypt = false)
	{
		if (encrypt)
		{
			string data = PlayerPrefs.GetString(EncryptKey(key));
			if (string.IsNullOrEmpty(data))
			{
				return defaultValue;
			}
			return EzPrefs.DecryptVector2(data);				
		}
		string vectorString = PlayerPrefs.GetString(key);
		if (string.IsNullOrEmpty(vectorString))
		{
			return defaultValue;
		}
		string[] components = vectorString.Split(',');
		// Needs exactly two comma-separated numbers, in the order SetVector2 writes them.
		if (components.Length != 2)
		{
			Debug.LogWarning("Invalid vector2 string: " + vectorString);
			return default(Vector2);
		}
		return new Vector2(float.Parse(components[0], System.Globalization.CultureInfo.InvariantCulture), float.Parse(components[1], System.Globalization.CultureInfo.InvariantCulture));
	}
	
	public static void SetVector3(string key, Vector3 value, bool encrypt = false)
	{	
		if (encrypt)
		{
			PlayerPrefs.SetString(EncryptKey(key), EncryptVector3(value));
		}
		else
		{
			// Stored as "x,y,z" with the same invariant-culture formatting as the other structs.
			PlayerPrefs.SetString(key, value.x.ToString(System.Globalization.CultureInfo.InvariantCulture) + "," + value.y.ToString(System.Globalization.CultureInfo.InvariantCulture) + "," + value.z.ToString(System.Globalization.CultureInfo.InvariantCulture));
		}
	}
	
	public static Vector3 GetVector3(string key, Vector3 defaultValue = default(Vector3), bool encrypt = false)
	{
		if (encrypt)
		{
			string data = PlayerPrefs.GetString(EncryptKey(key));
			if (string.IsNullOrEmpty(data))
			{
				return defaultValue;
			}
			return EzPrefs.DecryptVector3(data);				
		}
		string vectorString = PlayerPrefs.GetString(key);
		if (string.IsNullOrEmpty(vectorString))
		{
			return defaultValue;
		}
		string[] components = vectorString.Split(',');
		// Needs exactly three numbers; any other count is logged.
		if (components.Length != 3)
		{
			Debug.LogWarning("Invalid vector3 string: " + vectorString);
			return default(Vector3);
		}
		return new Vector3(float.Parse(components[0], System.Globalization.CultureInfo.InvariantCulture), float.Parse(components[1], System.Globalization.CultureInfo.InvariantCulture), float.Parse(components[2], System.Globalization.CultureInfo.InvariantCulture));
	}
	
	public static void SetRect(string key, Rect value, bool encrypt = false)
	{		
		if (encrypt)
		{
			PlayerPrefs.SetString(EncryptKey(key), EncryptRect(value));
		}
		else
		{
			// Stored as "x,y,width,height", position first and size second, which is the order the
			// Rect constructor takes when GetRect reads it back.
			PlayerPrefs.SetString(key, value.x.ToString(System.Globalization.CultureInfo.InvariantCulture) + "," + value.y.ToString(System.Globalization.CultureInfo.InvariantCulture) +  "," + value.width.ToString(System.Globalization.CultureInfo.InvariantCulture) + "," + value.height.ToString(System.Globalization.CultureInfo.InvariantCulture));
		}
	}
	
	public static Rect GetRect(string key, Rect defaultValue = default(Rect), bool encrypt = false)
	{
		if (encrypt)
		{
			string data = PlayerPrefs.GetString(EncryptKey(key));
			if (string.IsNullOrEmpty(data))
			{
				return defaultValue;
			}
			return EzPrefs.DecryptRect(data);				
		}
		string rectString = PlayerPrefs.GetString(key);
		if (string.IsNullOrEmpty(rectString))
		{
			return defaultValue;
		}
		string[] components = rectString.Split(',');
		if (components.Length != 4)
		{
			Debug.LogWarning("Invalid rect string: " + rectString);
			return default(Rect);
		}
		return new Rect(float.Parse(components[0], System.Globalization.CultureInfo.InvariantCulture), float.Parse(components[1], System.Globalization.CultureInfo.InvariantCulture), float.Parse(components[2], System.Globalization.CultureInfo.InvariantCulture), float.Parse(components[3], System.Globalization.CultureInfo.InvariantCulture));
	}
	
	public static void SetBounds(string key, Bounds value, bool encrypt = false)
	{		
		if (encrypt)
		{
			PlayerPrefs.SetString(EncryptKey(key), EncryptBounds(value));
		}
		else
		{
			// Center and size are separated by a semicolon and their components by commas, so
			// center (0,1,0) with size (2,2,2) becomes "0,1,0;2,2,2". The box is rebuilt from
			// center and size, not from min and max.
			PlayerPrefs.SetString(key, value.center.x.ToString(System.Globalization.CultureInfo.InvariantCulture) + "," + value.center.y.ToString(System.Globalization.CultureInfo.InvariantCulture) + "," + value.center.z.ToString(System.Globalization.CultureInfo.InvariantCulture) + ";" + value.size.x.ToString(System.Globalization.CultureInfo.InvariantCulture) + "," + value.size.y.ToString(System.Globalization.CultureInfo.InvariantCulture) + "," + value.size.z.ToString(System.Globalization.CultureInfo.InvariantCulture));
		}
	}
	
	public static Bounds GetBounds(string key, Bounds defaultValue = default(Bounds), bool encrypt = false)
	{
		if (encrypt)
		{
			string data = PlayerPrefs.GetString(EncryptKey(key));
			if (string.IsNullOrEmpty(data))
			{
				return defaultValue;
			}
			return EzPrefs.DecryptBounds(data);				
		}
		string boundsString = PlayerPrefs.GetString(key);
		if (string.IsNullOrEmpty(boundsString))
		{
			return defaultValue;
		}
		// Splits first on the semicolon into center and size halves, then each half on commas;
		// both halves need exactly three numbers, so "0,1,0;2,2,2" yields center (0,1,0) and size
		// (2,2,2).
		string[] split = boundsString.Split(';');
		if (split.Length != 2)
		{
			Debug.LogWarning("Invalid bounds string: " + boundsString);
			return default(Bounds);
		}
		string[] center = split[0].Split(',');
		string[] size = split[1].Split(',');
		if (center.Length != 3 || size.Length != 3)
		{
			Debug.LogWarning("Invalid bounds string: " + boundsString);
			return default(Bounds);
		}		
		return new Bounds(new Vector3(float.Parse(center[0], System.Globalization.CultureInfo.InvariantCulture), float.Parse(center[1], System.Globalization.CultureInfo.InvariantCulture), float.Parse(center[2], System.Globalization.CultureInfo.InvariantCulture)), new Vector3(float.Parse(size[0], System.Globalization.CultureInfo.InvariantCulture), float.Parse(size[1], System.Globalization.CultureInfo.InvariantCulture), float.Parse(size[2], System.Globalization.CultureInfo.InvariantCulture)));
	}
	
	/// <summary>
	/// Stores the enum by member name through SetString, so renaming a member makes older saved
	/// values fail to parse; a flags combination is saved as "A, B", which Enum.Parse accepts.
	/// </summary>
	public static void SetEnum(string key, Enum value, bool encrypt = false)
	{
		EzPrefs.SetString(key, value.ToString(), encrypt);
	}
	
	public static T GetEnum<T>(string key, T defaultValue = default(T), bool encrypt = false) where T : struct
	{
		string enumString = GetString(key, string.Empty, encrypt);
		if (string.IsNullOrEmpty(enumString))
		{
			return defaultValue;
		}
		// Enum.Parse matches names case-sensitively and throws ArgumentException for an unknown
		// name, or when T is not an enum type, since the struct constraint admits any value type.
		return (T)Enum.Parse(typeof(T), enumString);
	}	
	
	/// <summary>
	/// For when the enum type is known only at run time; the result is boxed and the caller casts
	/// it.
	/// </summary>
	public static object GetEnum(string key, Type enumType, object defaultValue, bool encrypt = false)
	{		
		string enumString = GetString(key, string.Empty, encrypt);
		if (string.IsNullOrEmpty(enumString))
		{
			return defaultValue;
		}
		return Enum.Parse(enumType, enumString);
	}
	
	public static void SetDateTime(string key, DateTime value, bool encrypt = false)
	{
		// The "o" round-trip format keeps full tick precision and the time-zone designation, and
		// RoundtripKind on reading restores the same DateTimeKind (Utc, Local or Unspecified).
		EzPrefs.SetString(key, value.ToString("o", System.Globalization.CultureInfo.InvariantCulture), encrypt);
	}
	
	public static DateTime GetDateTime(string key, DateTime defaultValue = default(DateTime), bool encrypt = false)
	{
		string dateTimeString = GetString(key, string.Empty, encrypt);
		if (string.IsNullOrEmpty(dateTimeString))
		{
			return defaultValue;
		}
		return DateTime.Parse(dateTimeString, System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.RoundtripKind);
	}
	
	public static void SetTimeSpan(string key, TimeSpan value)
	{
		// TimeSpan.ToString uses the constant format, so 1 day 2 h 3 min 4 s is stored as
		// "1.02:03:04", which TimeSpan.Parse reads back. Values are written unencrypted and are
		// read back with encrypt false.
		EzPrefs.SetString(key, value.ToString());
	}
	
	public static TimeSpan GetTimeSpan(string key, TimeSpan defaultValue = default(TimeSpan), bool encrypt = false)
	{
		string timeSpanString = GetString(key, string.Empty, encrypt);
		if (string.IsNullOrEmpty(timeSpanString))
		{
			return defaultValue;
		}
		// Throws FormatException or OverflowException if the stored text is not a valid span.
		return TimeSpan.Parse(timeSpanString);
	}
	
	#endregion	
}

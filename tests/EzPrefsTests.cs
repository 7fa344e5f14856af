/*
 * Tests that typed values written through EzPrefs survive Save and Engine.Reset, plain and
 * encrypted, and that stored text of the wrong shape reads back as a type's default with a log
 * line. Each test instance points PLAYERPREFS_PATH at its own temp file and resets the engine so
 * PlayerPrefs starts from that file. Dispose restores the console and the current culture and
 * deletes the file.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

// EzPrefs stores typed values, plain or with key and value encrypted by EzCrypto, and
// reads them back (also after PlayerPrefs is reloaded from its file); malformed stored text is
// logged and gives the default.
public class EzPrefsTests : IDisposable
{
	/// <summary>
	/// A fresh file per test instance keeps saved prefs from leaking between test cases; the
	/// constructor hands its path to the engine through the environment.
	/// </summary>
	private readonly string prefsPath = Path.Combine(Path.GetTempPath(), "ezprefs-test-" + Guid.NewGuid().ToString("N") + ".json");
	/// <summary>
	/// Captured before any test redirects Console.Out, so Dispose can put the real console back.
	/// </summary>
	private readonly TextWriter console = Console.Out;

	public EzPrefsTests()
	{
		// Set before Engine.Reset, the same reset the round-trip test calls later to read the
		// saved file back.
		Environment.SetEnvironmentVariable("PLAYERPREFS_PATH", prefsPath);
		Engine.Reset();
		// Logging is switched on because the malformed-text test looks for EzPrefs' messages in
		// the captured console output.
		Debug.logger.logEnabled = true;
	}

	public void Dispose()
	{
		Console.SetOut(console);
		// The de-DE case changes the thread's culture; restoring the invariant culture keeps it
		// from reaching later tests on the same thread.
		System.Globalization.CultureInfo.CurrentCulture = System.Globalization.CultureInfo.InvariantCulture;
		File.Delete(prefsPath);
	}

	[Theory]
	[InlineData(false)]
	[InlineData(true)]
	[InlineData(false, "de-DE")]
	public void TypedValuesRoundTripThroughTheFile(bool encrypt, string culture = "")
	{
		// A locale whose decimal separator is a comma must not break the comma-joined plain text.
		System.Globalization.CultureInfo.CurrentCulture = new System.Globalization.CultureInfo(culture);
		// The values mix negative numbers and fractions, so every comma-joined part of the stored
		// plain text is exercised.
		var color = new Color(1f, 0.5f, 0.25f, 0.75f);
		var v2 = new Vector2(3f, -1.5f);
		var v3 = new Vector3(0.1f, 2f, -3.3f);
		var rect = new Rect(10f, 20f, 100f, 50.5f);
		var bounds = new Bounds(new Vector3(0f, 1f, 0f), new Vector3(2f, 4f, 6f));
		// AddTicks adds a sub-second remainder, so the read must keep full tick precision as well
		// as the Utc kind checked below.
		var date = new DateTime(2000, 1, 2, 3, 4, 5, DateTimeKind.Utc).AddTicks(1234567);
		var span = new TimeSpan(1, 2, 3, 4, 5);

		EzPrefs.SetFloat("f", 0.1f, encrypt);
		EzPrefs.SetInt("i", -42, encrypt);
		EzPrefs.SetString("s", "héllo, 世界", encrypt);
		EzPrefs.SetBool("b", true, encrypt);
		EzPrefs.SetColor("c", color, encrypt);
		EzPrefs.SetVector2("v2", v2, encrypt);
		EzPrefs.SetVector3("v3", v3, encrypt);
		EzPrefs.SetRect("r", rect, encrypt);
		EzPrefs.SetBounds("bo", bounds, encrypt);
		EzPrefs.SetEnum("e", DayOfWeek.Friday, encrypt);
		EzPrefs.SetDateTime("d", date, encrypt);
		// TimeSpan is written without the encrypt flag in every case, and is read back without one
		// too.
		EzPrefs.SetTimeSpan("t", span);
		// Save followed by Engine.Reset makes each read below come from the file rather than from
		// values still held in memory.
		EzPrefs.Save();
		Engine.Reset();

		// Encrypted entries live only under the encrypted key, and hide the value.
		Assert.Equal(!encrypt, PlayerPrefs.HasKey("s"));
		Assert.True(EzPrefs.HasKey("s", encrypt));
		if (encrypt)
		{
			// The plain string contains "llo", so its absence from the file shows the value is not
			// stored in clear.
			Assert.DoesNotContain("llo", File.ReadAllText(prefsPath));
		}

		Assert.Equal(0.1f, EzPrefs.GetFloat("f", 9f, encrypt));
		Assert.Equal(-42, EzPrefs.GetInt("i", 9, encrypt));
		Assert.Equal("héllo, 世界", EzPrefs.GetString("s", "", encrypt));
		Assert.True(EzPrefs.GetBool("b", false, encrypt));
		Assert.Equal(color, EzPrefs.GetColor("c", Color.white, encrypt));
		Assert.Equal(v2, EzPrefs.GetVector2("v2", Vector2.zero, encrypt));
		Assert.Equal(v3, EzPrefs.GetVector3("v3", Vector3.zero, encrypt));
		Assert.Equal(rect, EzPrefs.GetRect("r", default(Rect), encrypt));
		Assert.Equal(bounds, EzPrefs.GetBounds("bo", default(Bounds), encrypt));
		Assert.Equal(DayOfWeek.Friday, EzPrefs.GetEnum<DayOfWeek>("e", DayOfWeek.Monday, encrypt));
		// The generic overload and the one taking a Type are checked against the same stored
		// entry.
		Assert.Equal(DayOfWeek.Friday, EzPrefs.GetEnum("e", typeof(DayOfWeek), DayOfWeek.Monday, encrypt));
		var read = EzPrefs.GetDateTime("d", default(DateTime), encrypt);
		Assert.Equal(date, read);
		Assert.Equal(DateTimeKind.Utc, read.Kind);
		Assert.Equal(span, EzPrefs.GetTimeSpan("t"));

		// Missing entries give the caller's default; a deleted key is gone.
		Assert.Equal(7, EzPrefs.GetInt("missing", 7, encrypt));
		Assert.Equal(DayOfWeek.Monday, EzPrefs.GetEnum<DayOfWeek>("missing", DayOfWeek.Monday, encrypt));
		// DeleteKey with the same flag removes the entry under its plain or encrypted key.
		EzPrefs.DeleteKey("i", encrypt);
		Assert.False(EzPrefs.HasKey("i", encrypt));
	}

	[Fact]
	public void MalformedStoredTextIsLoggedAndGivesTheDefault()
	{
		var log = new StringWriter();
		// Captured so the assertions at the end can search EzPrefs' log messages.
		Console.SetOut(log);

		// Plain: wrong number of parts.
		PlayerPrefs.SetString("c", "1,2");
		PlayerPrefs.SetString("v2", "1,2,3");
		PlayerPrefs.SetString("v3", "1");
		PlayerPrefs.SetString("r", "1,2,3");
		PlayerPrefs.SetString("bo", "1,2,3");
		// Split at the semicolon this gives two and three numbers, and it is rejected like the
		// short strings above.
		PlayerPrefs.SetString("bo2", "1,2;3,4,5");
		// Each read gives default(T), not the caller's default: "1,2" has two parts where a Color
		// needs four, and a present but malformed entry is not treated as missing.
		Assert.Equal(default(Color), EzPrefs.GetColor("c", new Color(1f, 0f, 0f, 1f)));
		Assert.Equal(default(Vector2), EzPrefs.GetVector2("v2", new Vector2(1f, 1f)));
		Assert.Equal(default(Vector3), EzPrefs.GetVector3("v3", Vector3.one));
		Assert.Equal(default(Rect), EzPrefs.GetRect("r", new Rect(1f, 1f, 1f, 1f)));
		Assert.Equal(default(Bounds), EzPrefs.GetBounds("bo", new Bounds(Vector3.one, Vector3.one)));
		Assert.Equal(default(Bounds), EzPrefs.GetBounds("bo2", new Bounds(Vector3.one, Vector3.one)));

		// Encrypted: not Base64, not our cipher text, or decrypting to the wrong shape.
		PlayerPrefs.SetString(Key("f"), ":float:not base64!");
		PlayerPrefs.SetString(Key("i"), ":int:" + Convert.ToBase64String(new byte[16]));
		// Decryption succeeds here, but "yes" is not a bool text, so the read gives false rather
		// than the caller's true.
		PlayerPrefs.SetString(Key("b"), ":bool:" + EzCrypto.EncryptString("yes"));
		PlayerPrefs.SetString(Key("c"), ":Color:" + EzCrypto.EncryptString("1,x,0,1"));
		PlayerPrefs.SetString(Key("v3"), ":Vector3:" + EzCrypto.EncryptString("1,2"));
		PlayerPrefs.SetString(Key("bo"), ":Bounds:" + EzCrypto.EncryptString("1,2,3"));
		PlayerPrefs.SetString(Key("s"), ":string:%%%");
		// As with the plain reads, failed encrypted reads give 0, false or the zero struct, never
		// the caller's 5 or true.
		Assert.Equal(0f, EzPrefs.GetFloat("f", 5f, true));
		Assert.Equal(0, EzPrefs.GetInt("i", 5, true));
		Assert.False(EzPrefs.GetBool("b", true, true));
		Assert.Equal(default(Color), EzPrefs.GetColor("c", new Color(1f, 0f, 0f, 1f), true));
		Assert.Equal(default(Vector3), EzPrefs.GetVector3("v3", Vector3.one, true));
		Assert.Equal(default(Bounds), EzPrefs.GetBounds("bo", new Bounds(Vector3.one, Vector3.one), true));
		// An unreadable string counts as missing, so the enum falls back to the caller's default.
		Assert.Equal(DayOfWeek.Monday, EzPrefs.GetEnum<DayOfWeek>("s", DayOfWeek.Monday, true));

		// Messages are only checked for containment, so their order and any other output do not
		// matter.
		string text = log.ToString();
		foreach (string logged in new[] { "Invalid color string: 1,2", "Invalid vector2 string", "Invalid vector3 string",
			"Invalid rect string", "Invalid bounds string: 1,2,3", "Invalid bounds string: 1,2;3,4,5",
			"Invalid encrypted string: not base64!", "Invalid encrypted int", "Invalid encrypted bool: yes", "Invalid encrypted Color: 1,x,0,1",
			"Invalid encrypted Vector3: 1,2", "Invalid encrypted Bounds: 1,2,3", "Invalid encrypted string: %%%" })
		{
			Assert.Contains(logged, text);
		}
	}

	/// <summary>
	/// Builds the stored name of an encrypted entry; these tests depend on EncryptString giving the
	/// same text for the same name each time, or the keys written here would not be the ones
	/// EzPrefs looks up.
	/// </summary>
	private static string Key(string key)
	{
		return "KEY-" + EzCrypto.EncryptString(key);
	}
}

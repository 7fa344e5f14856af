// The game's prefabs in code (Unity keeps them as prefab assets): snake parts, food, bullet, hints, toast, loading panel, skin effect; panels in PanelPrefabs.
using UnityEngine;
using UnityEngine.UI;

public static class Prefabs
{
	public static GameObject Snake, Head, Body, Food, Bullet, LoadingPanel, Toast, CoinHint, KillsHint, ComboHint, SkinEffect;

	public static void Build()
	{
		Snake = Engine.CreatePrefab("Snake");
		Snake.AddComponent<Snake>();

		// head and body take the snake's layer when created; Head.radius sets the food suck range
		Head = Part<Head>("Head");
		Body = Part<Body>("Body");

		Food = Engine.CreatePrefab("Food");
		Food.layer = LayerMask.NameToLayer("Food");
		Food.AddComponent<SpriteRenderer>();
		Food.AddComponent<CircleCollider2D>().radius = 0.1f;
		Food.AddComponent<Food>();

		// a bullet sits on the Bullet layer while charging and takes the snake's layer when fired
		Bullet = Part<Bullet>("Bullet");
		Bullet.layer = LayerMask.NameToLayer("Bullet");

		LoadingPanel = Engine.CreatePrefab("LoadingPanel");
		LoadingPanel.AddComponent<LoadingPanel>();
		LoadingPanel.AddComponent<BlockInteract>();
		var loading = Child("Loading", LoadingPanel);
		loading.AddComponent<Image>().sprite = Sprite("loading");
		loading.AddComponent<Loading>();

		Toast = Engine.CreatePrefab("Toast");
		Toast.AddComponent<Image>();
		Text("Text", Toast);
		Toast.AddComponent<Toast>();
		Engine.RegisterResource("Toast", Toast);

		CoinHint = Engine.CreatePrefab("CoinHint");
		CoinHint.AddComponent<Text>().text = "+1";
		Child("Coin", CoinHint).AddComponent<Image>().sprite = Sprite("coin");
		CoinHint.AddComponent<CoinHint>();

		// the hints pop in from zero scale
		KillsHint = Engine.CreatePrefab("KillsHint");
		KillsHint.transform.localScale = Vector3.zero;
		KillsHint.AddComponent<Text>();
		Text("Kill", KillsHint, "KILL");
		KillsHint.AddComponent<KillsHint>();

		ComboHint = Engine.CreatePrefab("ComboHint");
		ComboHint.transform.localScale = Vector3.zero;
		ComboHint.AddComponent<Text>();
		ComboHint.AddComponent<ComboHint>().comboKeys = new[] { "FirstBlood", "DoubleKill", "TripleKill", "QuadraKill", "PentaKill", "Legendary" };

		// named by the skin configs' "effect"
		SkinEffect = Engine.CreatePrefab("Sparkle");
		SkinEffect.AddComponent<ParticleSystem>();
		Engine.RegisterResource("Effects/Sparkle", SkinEffect);

		PanelPrefabs.Build();
	}

	static GameObject Part<T>(string name) where T : Body
	{
		var go = Engine.CreatePrefab(name);
		go.AddComponent<SpriteRenderer>();
		go.AddComponent<Rigidbody2D>();
		var collider = go.AddComponent<CircleCollider2D>();
		collider.radius = 0.3f;
		collider.isTrigger = true;
		go.AddComponent<T>();
		return go;
	}

	public static GameObject Child(string name, GameObject parent)
	{
		return Engine.CreatePrefab(name, parent.transform);
	}

	public static Text Text(string name, GameObject parent, string text = "")
	{
		var t = Child(name, parent).AddComponent<Text>();
		t.text = text;
		return t;
	}

	public static Sprite Sprite(string name)
	{
		return Resources.Load<Sprite>("Sprites/" + name);
	}
}

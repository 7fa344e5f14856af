// The game's scenes in code (Unity keeps them in scene files): registers them with the engine stand-in.
using UnityEngine;
using UnityEngine.UI;

public static class Layouts
{
	public static void Register()
	{
		Prefabs.Build();
		Engine.RegisterScene("Splash", SplashLayout.Build);
		Engine.RegisterScene("Home", HomeLayout.Build);
		Engine.RegisterScene("Game", GameLayout.Build);
		Engine.RegisterScene("Shop", ShopLayout.Build);
		Engine.RegisterScene("TestRigidBody", TestRigidBodyLayout.Build);
	}

	// a scene root (the engine wakes a scene's objects once its layout is built, so Awake sees the fields set here)
	public static GameObject Root(string name, bool ui = false)
	{
		return ui ? new GameObject(name, typeof(RectTransform)) : new GameObject(name);
	}

	public static GameObject Add(string name, GameObject parent, bool ui = true)
	{
		var go = ui ? new GameObject(name, typeof(RectTransform)) : new GameObject(name);
		go.transform.SetParent(parent.transform, false);
		return go;
	}

	public static Text Text(string name, GameObject parent, string text = "")
	{
		var t = Add(name, parent).AddComponent<Text>();
		t.text = text;
		return t;
	}

	public static Button Button(string name, GameObject parent)
	{
		return Add(name, parent).AddComponent<Button>();
	}

	public static Sprite Sprite(string name)
	{
		return Resources.Load<Sprite>("Sprites/" + name);
	}
}

// The Game scene: camera, GameController, the arena's parents and borders, and the in-game UI.
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets._2D;

/// <summary>
/// Builds the Game scene as new root objects with their children, setting component fields before
/// the engine wakes the scene.
/// </summary>
public static class GameLayout
{
	public static void Build()
	{
		var camera = Layouts.Root("Main Camera");
		camera.tag = "MainCamera";
		// At z -10 the camera sits in front of the sprites at z 0.
		camera.transform.position = new Vector3(0, 0, -10);
		camera.AddComponent<Camera>();
		camera.AddComponent<Camera2DFollow>();

		var gameController = Layouts.Root("GameController");
		gameController.AddComponent<AudioSource>();
		var controller = gameController.AddComponent<GameController>();

		Layouts.Root("Foods");
		Layouts.Root("Snakes");
		Layouts.Root("Bullets");

		// the arena's edges, long enough to meet at the corners
		var borders = Layouts.Root("Borders");
		// The radius comes from a GameManager carried over from Home; if there is none, 16 is
		// used. With r = 16, the top wall at y 16 spans x from -17 to 17, covering the 1-wide side
		// walls at x ±16.
		float r = GameManager.instance != null ? GameManager.instance.worldRadius : 16f;
		Border("Top", borders, new Vector2(0, r), new Vector2(2 * r + 2, 1));
		Border("Bottom", borders, new Vector2(0, -r), new Vector2(2 * r + 2, 1));
		Border("Left", borders, new Vector2(-r, 0), new Vector2(1, 2 * r + 2));
		Border("Right", borders, new Vector2(r, 0), new Vector2(1, 2 * r + 2));

		var canvas = Layouts.Root("Canvas", true);
		Layouts.Add("CoinPanel", canvas);
		Layouts.Add("KillsHints", canvas);
		Layouts.Add("ComboHints", canvas);
		var leaderboard = Layouts.Add("Leaderboard", canvas);
		// the row template: its y is the step between ranks
		var record = Layouts.Add("Record", leaderboard);
		record.transform.localPosition = new Vector3(0, -30, 0);
		record.AddComponent<Image>();
		record.AddComponent<Record>();
		Layouts.Text("Name", record);
		Layouts.Text("Rank", record);
		Layouts.Text("Score", record);
		// The row template stays inactive, so it never draws and the player's listing skips it.
		record.SetActive(false);
		controller.leaderboard = leaderboard.transform;
		var skill = Layouts.Add("Skill", canvas);
		skill.AddComponent<Image>();
		skill.AddComponent<SkillButton>();
		Layouts.Text("Score", canvas).gameObject.AddComponent<ScoreText>();
		Layouts.Text("Kills", canvas).gameObject.AddComponent<KillsText>();
		Layouts.Button("Home", canvas).gameObject.AddComponent<HomeButton>();
	}

	static void Border(string name, GameObject parent, Vector2 position, Vector2 size)
	{
		// Borders are created with a plain Transform rather than a RectTransform and are put on
		// the Border layer.
		var border = Layouts.Add(name, parent, false);
		border.layer = LayerMask.NameToLayer("Border");
		border.transform.position = position;
		border.AddComponent<BoxCollider2D>().size = size;
	}
}

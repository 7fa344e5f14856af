/*
 * Plays rounds through the Play harness and moves snakes by hand to check the arena fill and the
 * joystick's turn limit, which computer snakes get which skill, kills by a head on a body, food
 * growth, the rush, sneak and cannon skills, how computer snakes avoid borders and use skills, and
 * the TestRigidBody scene. Round starts Home, seeds Random, caps the snakes, turns random food off
 * and picks the player's skill before clicking Play, then puts the player at the centre heading
 * right. Put, Computer and Bodies place, find and measure snakes for the tests.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// A round, deaths and kills, skills, TestRigidBody.
public class RoundTests : Play
{
	GameManager gm;
	GameController gc;

	// Home, then Play with at most `snakes` snakes and no random food; the player at the centre heading right
	Snake Round(int snakes, int skill = 0)
	{
		// The settings are changed after Start and before the Play click, so the round uses them.
		Start();
		UnityEngine.Random.InitState(4);
		gm = GameManager.instance;
		gm.maxSnakes = snakes;
		// With no random food, gc.foodCount counts only the food that deaths and skills drop,
		// which several tests assert on.
		gm.maxFoodCount = 0;
		gm.playerSkillId = skill;
		Do("click Canvas/Play", "wait 0.5");
		gc = GameController.GetInstance();
		Put(gc.player, Vector2.zero, 0);
		return gc.player;
	}

	static void Put(Snake snake, Vector2 position, float angle)
	{
		// Setting both angle and targetAngle makes the snake start out heading at the given angle.
		snake.Reborn(position);
		snake.angle = snake.targetAngle = angle;
	}

	Snake Computer(int i = 1)
	{
		// The default index 1 skips child 0, which the other tests also skip as the player's.
		return GameObject.Find("Snakes").transform.GetChild(i).GetComponent<Snake>();
	}

	static int Bodies(Snake snake)
	{
		// The head is also a Body, so one is subtracted; a freshly reborn snake gives initLength.
		return snake.GetComponentsInChildren<Body>().Length - 1;
	}

	[Fact]
	public void PlayFillsTheArenaAndTheJoystickTurnsThePlayerAtMostMaxTurnAnglePerFrame()
	{
		Start();
		UnityEngine.Random.InitState(1);
		gm = GameManager.instance;
		Do("click Canvas/Play", "wait 4");
		gc = GameController.GetInstance();
		var snakes = GameObject.Find("Snakes").transform;
		Assert.Equal(gm.maxSnakes, snakes.childCount);
		Assert.InRange(gc.foodCount, gm.maxFoodCount - 10, gm.maxFoodCount);
		Assert.Contains(snakes.GetChild(1).name, gm.snakeNames);
		Assert.IsType<SkillRush>(gc.player.skill);
		Assert.True(snakes.Cast<Transform>().Sum(s => s.GetComponent<Snake>().score) > 0);
		var ranks = GameObject.Find("Canvas/Leaderboard").transform.Cast<Transform>().Where(r => r.gameObject.activeSelf)
			.OrderBy(r => int.Parse(r.Find("Rank").GetComponent<Text>().text)).Select(r => int.Parse(r.Find("Score").GetComponent<Text>().text)).ToList();
		Assert.Equal(ranks.OrderByDescending(s => s), ranks);
		Put(gc.player, Vector2.zero, 0);
		Do("axis 0 1", "wait 0.01");
		// One 0.01 s frame turns the player by exactly maxTurnAngle toward the stick's 90 degrees;
		// a second later it has reached 90.
		Assert.Equal(gc.player.maxTurnAngle, gc.player.angle, 3);
		Do("wait 1");
		Assert.Equal(90, gc.player.angle, 3);
		Assert.True(Vector2.Distance(Camera.main.transform.position, gc.player.position) < 4);
	}

	[Theory]
	[InlineData(2, 3, false, "CCSSSRRR")]
	[InlineData(0, 1, true, "CSSRRRRR")]
	public void ComputerSnakesGetCannonsThenSneakThenRush(int cannons, int sneaks, bool unlocked, string skills)
	{
		Start();
		gm = GameManager.instance;
		gm.baseCannonCount = cannons;
		gm.baseSneakCount = sneaks;
		if (unlocked) {
			gm.UnlockSkill(1);
			gm.UnlockSkill(2);
		}
		Do("click Canvas/Play", "wait 2");
		var snakes = GameObject.Find("Snakes").transform.Cast<Transform>().Skip(1);
		// Name[5] is the first letter after "Skill", so Cannon, Sneak and Rush give C, S and R.
		// With 2 cannons and 3 sneaks the eight computer snakes read CCSSSRRR; with 0 and 1 and
		// both skills unlocked they read CSSRRRRR, one more of each.
		Assert.Equal(skills, string.Concat(snakes.Select(s => s.GetComponent<Skill>().GetType().Name[5])));
	}

	[Fact]
	public void AHeadOnThePlayersBodyDiesIntoCorpsesForThePlayersKillAndIsRebornShort()
	{
		var player = Round(2);
		var other = Computer();
		other.length = 8;
		Do("wait 1");
		// Putting the other snake's head on the player's last body kills the other snake and
		// credits the player.
		other.head.transform.position = player.lastBody.position;
		string log = Do("wait 0.05");
		Assert.Contains("【" + other.name + "】 killed by 【" + player.name + "】", log);
		Assert.Contains("PlayOneShot: kill", log);
		Assert.Contains("PlayOneShot: combo1", log);
		// All 9 food come from the dead snake's corpses, since random food is off.
		Assert.Equal(9, gc.foodCount);
		var hint = GameObject.Find("Canvas/KillsHints").GetComponentInChildren<Text>();
		Assert.Equal(other.name, hint.text);
		Assert.Equal(other.skin.color, hint.color);
		Assert.Equal(1, player.kills);
		Assert.True(other.alive && other.length == gm.initLength && Bodies(other) == gm.initLength);
		// Nothing on the reborn snake's own layer lies within bornDistance less 0.5 of it.
		Assert.Null(gc.FindBlock(other.position, gm.bornDistance - 0.5f, 1 << other.gameObject.layer));
		// a second kill within comboInterval
		other.head.transform.position = player.lastBody.position;
		Assert.Contains("PlayOneShot: combo2", Do("wait 0.05"));
		Assert.Contains(Localization.GetText("DoubleKill"), GameObject.Find("Canvas/ComboHints").GetComponentsInChildren<Text>().Select(t => t.text));
		// own body, and the border
		int food = gc.foodCount;
		// The player's head on its own second body does not kill it; the other snake's head just
		// inside the border at worldRadius - 0.6 kills it with no killer named, adding 6 food and
		// leaving the player at 2 kills.
		player.head.transform.position = player.head.nextBody.nextBody.position;
		other.head.transform.position = new Vector2(gm.worldRadius - 0.6f, 0);
		log = Do("wait 0.05");
		Assert.DoesNotContain("killed", log);
		Assert.True(player.alive);
		Assert.Equal(2, player.kills);
		Assert.Equal(food + 6, gc.foodCount);
	}

	[Fact]
	public void OfTwoHeadsOnEachOthersBodyOnlyOneDies()
	{
		Round(3);
		Snake a = Computer(1), b = Computer(2);
		Put(a, new Vector2(-5, 5), 0);
		Put(b, new Vector2(-5, -5), 0);
		Do("wait 1");
		a.head.transform.position = b.lastBody.position;
		b.head.transform.position = a.lastBody.position;
		string log = Do("wait 0.05");
		// Exactly one log line names a killer.
		Assert.Single(log.Split('\n'), l => l.Contains("killed by"));
		Assert.Equal(1, a.kills + b.kills);
	}

	// heading for the left border along the top, or the bottom along the right, a computer snake turns away
	// as it does at the right and the top (slowed, with a probe wide enough to hold both borders)
	[Theory]
	[InlineData(-13, 14.7f, 185)]
	[InlineData(14.7f, -13, 265)]
	public void ComputerSnakesTurnAwayFromTheNearerBorder(float x, float y, float angle)
	{
		Round(2);
		gm.moveSpeed = 1;
		gm.probeScale = 4;
		Put(gc.player, Vector2.zero, 0);
		Put(Computer(), new Vector2(x, y), angle);
		Do("wait 3");
		Assert.Equal(0, gc.foodCount); // no corpses: it did not die on the border
	}

	[Theory]
	[InlineData(false, 5)]
	[InlineData(true, 6)]
	public void FoodGrowsTheSnakeByItsScaleAndCorpseFoodByCorpseScaleMore(bool corpse, int length)
	{
		var player = Round(1);
		// 2.1 is below the body weight (5), 2.1 * corpseScale 2.5 above it
		gc.GenerateCorpse(corpse ? player : null, player.position + Vector2.right * 0.2f, 2.1f, Color.white);
		Do("wait 0.5");
		Assert.Equal(0, gc.foodCount);
		// The score is 11 in both cases, so the corpse scale changes only the growth.
		Assert.Equal(11, player.score);
		Assert.Equal(length, player.length);
	}

	[Fact]
	public void NoSkillAtTheInitialLength()
	{
		var player = Round(1);
		// At the initial length, holding Space does not start the skill, and the speed stays at
		// moveSpeed.
		Do("down Space", "wait 0.5");
		Assert.False(player.skill.IsActivated());
		Assert.Equal(gm.moveSpeed, player.moveSpeed);
	}

	[Fact]
	public void RushDoublesTheSpeedShrinksByScaleAndStopsAtTheInitialLength()
	{
		var player = Round(1);
		// Starting at x -14 and heading right leaves room for the rush before the far border.
		Put(player, new Vector2(-14, 0), 0);
		gm.bodyWeight = 1;
		player.length = 6;
		// With bodyWeight 1 and length 6, the rush doubles the speed and keeps length 6 for 0.6 s,
		// reaches 5 after another 0.5 s, and then falls back to moveSpeed.
		Do("wait 0.5", "down Space", "wait 0.6");
		Assert.Equal(2 * gm.moveSpeed, player.moveSpeed);
		Assert.Equal(6, player.length);
		Do("wait 0.5");
		Assert.Equal(5, player.length);
		Do("wait 1");
		Assert.Equal(gm.moveSpeed, player.moveSpeed);
		Assert.True(player.alive);
		// The 3 food are what the rush dropped, since random food is off.
		Assert.Equal(3, gc.foodCount);
	}

	[Fact]
	public void SneakIsTranslucentPassesThroughSnakesAndShrinksABodyATick()
	{
		var player = Round(2, 1);
		var other = Computer();
		player.length = 9;
		Do("wait 1", "down Space", "wait 0.1");
		Assert.True(player.GetComponentsInChildren<Body>().All(b => b.gameObject.layer == gc.sneakLayer && b.GetComponent<SpriteRenderer>().color == gm.sneakColor));
		player.head.transform.position = other.lastBody.position;
		other.head.transform.position = player.lastBody.position;
		// Heads on each other's bodies kill nobody while sneaking, and one second of it takes the
		// length from 9 to 8.
		Assert.DoesNotContain("killed", Do("wait 1"));
		Assert.True(player.alive && other.alive);
		Assert.Equal(8, player.length);
		Do("up Space", "wait 0.05");
		// Releasing Space puts the bodies back on the snake's own layer.
		Assert.Equal(player.gameObject.layer, player.lastBody.gameObject.layer);
	}

	[Fact]
	public void CannonChargesThenFiresABulletOnItsSnakesLayerThatKillsAHead()
	{
		var player = Round(2, 2);
		var other = Computer();
		Put(player, new Vector2(-14, 0), 0);
		player.length = 9;
		Do("wait 1");
		// The other snake faces the player from x 14 at 180 degrees, on the bullet's line.
		Put(other, new Vector2(14, 0), 180);
		Do("down Space", "wait 1.1");
		var bullet = GameObject.Find("Bullets").GetComponentInChildren<Bullet>();
		// While charging, the bullet sits on the Bullet layer, the head swells, and one body is
		// spent (9 to 8).
		Assert.Equal(LayerMask.NameToLayer("Bullet"), bullet.gameObject.layer);
		Assert.True(player.head.scale > player.scale);
		Assert.Equal(8, player.length);
		Do("up Space", "wait 0.05");
		// Once fired, the bullet moves to the snake's layer and travels at twice moveSpeed.
		Assert.Equal(player.gameObject.layer, bullet.gameObject.layer);
		Assert.Equal(2 * gm.moveSpeed, bullet.velocity.magnitude, 3);
		Assert.Contains("【" + other.name + "】 killed by 【" + player.name + "】", Do("wait 2"));
		Do("wait 2");
		// The spent bullet is still found under Bullets, but inactive.
		Assert.False(bullet.gameObject.activeSelf);
	}

	[Fact]
	public void ComputerSnakesRushSneakAndFire()
	{
		Start();
		UnityEngine.Random.InitState(3);
		gm = GameManager.instance;
		gm.invincible = true;
		gm.baseCannonCount = gm.baseSneakCount = 3;
		Do("click Canvas/Play");
		var snakes = GameObject.Find("Snakes").transform;
		var used = new System.Collections.Generic.HashSet<string>();
		// 600 steps of 0.05 s give 30 s of play, sampling the skill each computer snake has active
		// at every step.
		for (int f = 0; f < 600; f++) {
			Do("wait 0.05");
			foreach (Transform s in snakes) {
				var skill = s.GetComponent<Skill>();
				if (s.gameObject.activeSelf && skill.IsActivated() && !s.GetComponent<Snake>().isPlayer) {
					used.Add(skill.GetType().Name);
				}
			}
		}
		// Only rush and sneak are seen active in these samples; cannon use shows up as bullets
		// under Bullets.
		Assert.Equal(new[] { "SkillRush", "SkillSneak" }, used.OrderBy(s => s));
		Assert.True(GameObject.Find("Bullets").transform.childCount > 0);
	}

	[Fact]
	public void TestRigidBodyTurnsTowardTheStickAtMostTurnAnglePerFrame()
	{
		Start("TestRigidBody");
		var body = Find("TestRigidBody").GetComponent<Rigidbody2D>();
		Do("axis 0 1", "wait 0.1");
		// After 0.1 s the rotation lies between 200 and 210, that is 180 plus four to six turns of
		// 5 degrees; a second later it has reached 270.
		Assert.InRange(body.rotation, 180 + 4 * 5, 180 + 6 * 5);
		Do("wait 1");
		Assert.Equal(270, body.rotation, 3);
	}
}

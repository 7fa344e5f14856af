// The TestRigidBody scene: one body steered by the joystick.
using UnityEngine;

public static class TestRigidBodyLayout
{
	public static void Build()
	{
		var body = Layouts.Root("TestRigidBody");
		body.AddComponent<Rigidbody2D>();
		body.AddComponent<SpriteRenderer>().sprite = Layouts.Sprite("body");
		body.AddComponent<TestRigidBody>();
	}
}

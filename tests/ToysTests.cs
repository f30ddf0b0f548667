/*
 * Tests toy components on plain objects built in code: mouse dragging of a rigidbody, a trigger
 * zone that moves its object forward and tracks what is inside it, path following by force, a dial
 * turned toward a tagged pointer, and gravity set from device tilt. Each test advances the engine
 * with stepping calls and then checks transforms, velocities or the global 2D gravity.
 */
using UnityEngine;
using Xunit;

public class ToysTests : EngineTest
{
	[Fact]
	public void DragRigidWithMouseBodyFollowsTheDragAndLetsGoOnRelease()
	{
		MainCamera();
		GameObject box = new GameObject("box");
		box.AddComponent<BoxCollider2D>();
		// Zero gravity leaves the drag as the box's only source of movement.
		box.AddComponent<Rigidbody2D>().gravityScale = 0f;
		DragRigidWithMouse drag = box.AddComponent<DragRigidWithMouse>();
		EngineHost.Step();

		EngineHost.MouseDown(Screen(Vector3.zero));
		EngineHost.Step();
		Assert.Same(box, ClickOnManager.currentItem);
		EngineHost.SetMousePosition(Screen(new Vector3(3, 0, 0)));
		EngineHost.RunFor(0.5f);
		// Dragged toward x = 3 for 0.5 s, the box must be past 0.5 and still on the x axis.
		Assert.True(box.transform.position.x > 0.5f);
		Assert.InRange(box.transform.position.y, -0.01f, 0.01f);

		EngineHost.MouseUp();
		EngineHost.Step();
		Assert.True(drag.justReleased);
		Assert.Null(ClickOnManager.currentItem);
	}

	[Fact]
	public void TriggerTogglesPushForwardAndInsideOfOnEnterAndExit()
	{
		GameObject zone = new GameObject("zone");
		zone.AddComponent<BoxCollider2D>().isTrigger = true;
		PushForwardOnTrigger push = zone.AddComponent<PushForwardOnTrigger>();
		push.zPush = 2f;
		InsideOf inside = zone.AddComponent<InsideOf>();

		GameObject ball = new GameObject("ball");
		// Starting at x = -3 at 6 units per second, the ball is at x = 0 inside the default 1-unit
		// box after 0.5 s. After 1 s it is at x = 3, clear of the box.
		ball.transform.position = new Vector3(-3, 0, 0);
		ball.AddComponent<CircleCollider2D>();
		Rigidbody2D rb = ball.AddComponent<Rigidbody2D>();
		rb.gravityScale = 0f;
		rb.velocity = new Vector2(6, 0);

		EngineHost.RunFor(0.5f);
		Assert.True(inside.Contains(ball));
		// While the ball is inside, the zone sits at z = zPush, and it returns to 0 on exit.
		Assert.Equal(2f, zone.transform.position.z, 3);

		EngineHost.RunFor(0.5f);
		Assert.False(inside.Contains(ball));
		Assert.Equal(0f, zone.transform.position.z, 3);
	}

	[Fact]
	public void AttemptFollowPathPushesTheBodyTowardItsNodeByItsForce()
	{
		GameObject node = new GameObject("node");
		// The node is far enough away that the body is still accelerating toward it when checked.
		node.transform.position = new Vector3(50, 0, 0);
		GameObject walker = new GameObject("walker");
		Rigidbody2D rb = walker.AddComponent<Rigidbody2D>();
		rb.gravityScale = 0f;
		AttemptFollowPath follow = walker.AddComponent<AttemptFollowPath>();
		follow.path = walker.AddComponent<GameBasics.NodePath>();
		follow.path.nodes.Add(node.transform);
		follow.force = 10f;

		EngineHost.RunFor(0.5f);
		// Force 10 on the default mass of 1 for 0.5 s gives a velocity of about 5.
		Assert.Equal(5f, rb.velocity.x, 0);
	}

	[Fact]
	public void RotateDialTurnsTowardAMusicPointerOnlyWhileFire1IsHeld()
	{
		MainCamera();
		RotateDial dial = new GameObject("dial").AddComponent<RotateDial>();
		GameObject knob = new GameObject("knob");
		knob.tag = "Music";
		knob.transform.position = new Vector3(Mathf.Cos(30f * Mathf.Deg2Rad), Mathf.Sin(30f * Mathf.Deg2Rad), 0) * 3f;
		knob.AddComponent<BoxCollider2D>();
		EngineHost.SetMousePosition(Screen(knob.transform.position));
		// Without Fire1 held, three frames leave the dial at 0 degrees.
		EngineHost.Frames(3);
		Assert.Equal(0f, dial.transform.eulerAngles.z, 1);

		EngineHost.SetButton("Fire1", true);
		EngineHost.Step();
		Assert.Equal(345f, dial.transform.eulerAngles.z, 1);
	}

	[Fact]
	public void TiltSetsTheGravityAndSwitchingTiltGravityOffRestoresIt()
	{
		TiltGravity tilt = new GameObject("tilt").AddComponent<TiltGravity>();
		EngineHost.Step();

		EngineHost.SetAcceleration(new Vector3(-0.7f, -0.7f, 0));
		EngineHost.Step();
		// A tilt of -0.7 on each axis becomes gravity of -7, ten times the acceleration.
		Assert.Equal(-7f, Physics2D.gravity.x, 3);
		Assert.Equal(-7f, Physics2D.gravity.y, 3);

		tilt.enabled = false;
		// Disabling the component restores the default gravity immediately, with no step in
		// between.
		Assert.Equal(new Vector2(0, -9.81f), Physics2D.gravity);
	}
}

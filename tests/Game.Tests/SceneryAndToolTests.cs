/*
 * Checks the scenery scripts in the game scene, then the track editor tools on platforms built
 * from nothing. The scenery part reads the water, log, rocks, shadow and leaves after time passes.
 * The tool part adds points with PlatformScript, copies TrackPointer settings, cuts broken chains,
 * draws gizmos into Gizmos.drawn and exercises TrackTest and CombineChildren. EditorPlatform gives
 * the tool tests a platform whose first point was matched before the rest were added.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class SceneryAndToolTests
{
	static CatScript Cat => GameStats.Cat;

	[Fact]
	public void TheSceneryScrollsSwingsFollowsHidesAndIsMerged()
	{
		Harness.Play();
		Renderer water = GameObject.Find("Water").GetComponent<Renderer>();
		Transform log = GameObject.Find("TreeLog").transform;
		Quaternion swing = log.localRotation;
		// The water's offset falls by 0.1 per second, its material becomes a per-renderer
		// instance, and its mesh collider is off.
		float offset = water.sharedMaterial.GetTextureOffset("_MainTex").x;
		Engine.Run(1);
		Assert.Equal("Water (Instance)", water.sharedMaterial.name);
		Assert.Equal(offset - 0.1f, water.sharedMaterial.GetTextureOffset("_MainTex").x, 3);
		Assert.False(GameObject.Find("Water").GetComponent<MeshCollider>().enabled);
		Assert.NotEqual(swing.ToString(), log.localRotation.ToString());
		// The log's rotation changes while its forward axis stays put, so it swings about that
		// axis.
		Assert.Equal(Vector3.forward, log.localRotation * Vector3.forward);

		Transform rocks = GameObject.Find("Rocks").transform;
		// The rocks are merged into two "Combined mesh" children of 6 and 3 vertices, and every
		// original rock renderer is off.
		MeshFilter[] merged = rocks.Cast<Transform>().Where(t => t.name == "Combined mesh").Select(t => t.GetComponent<MeshFilter>()).ToArray();
		Assert.Equal(new[] { 6, 3 }, merged.Select(f => f.mesh.vertices.Length).OrderByDescending(n => n));
		Assert.All(rocks.Cast<Transform>().Where(t => t.name.StartsWith("Rock")), t => Assert.False(t.renderer.enabled));

		Harness.StartRun();
		Transform shadow = Cat.GetComponentInChildren<BlobShadowController>().transform;
		// The blob shadow sits a fixed height above the cat and faces straight down.
		Assert.Equal(Cat.transform.position + Vector3.up * 8.246965f, shadow.position);
		Assert.True(Vector3.Dot(shadow.forward, Vector3.up) < -0.99f);
		Renderer[] leaves = GameObject.Find("Leaves").GetComponentsInChildren<Renderer>();
		// The leaves hide all together, then show all together.
		Harness.Until(() => !leaves[0].enabled);
		Assert.All(leaves, r => Assert.False(r.enabled));
		Harness.Until(() => leaves[0].enabled);
		Assert.All(leaves, r => Assert.True(r.enabled));
	}

	/// <summary>A platform built as in the editor: its first points matched, then more added.</summary>
	static PlatformScript EditorPlatform(int points)
	{
		Harness.Fresh();
		PlatformScript platform = new GameObject("Platform").AddComponent<PlatformScript>();
		platform.AddPoint();
		platform.MatchLastPointOrientation();
		for (int i = 1; i < points; i++)
			platform.AddPoint();
		return platform;
	}

	[Fact]
	public void TheTrackToolsBuildTheLanesCopySettingsAndDrawGizmos()
	{
		PlatformScript platform = EditorPlatform(4);
		Track track = platform.track;
		// The fourth centre point lies at z 20, with the right and left lane points 0.2 units to
		// either side in x.
		Assert.Equal(new Vector3(0, 1, 20), track.Spheres[3].transform.position);
		Assert.Equal(new Vector3(0.2f, 1, 20), track.SpheresR[3].transform.position);
		Assert.Equal(new Vector3(-0.2f, 1, 20), track.SpheresL[3].transform.position);

		TrackPointer[] pointers = track.Spheres.Select(s => s.GetComponent<TrackPointer>()).ToArray();
		(pointers[1].speed, pointers[1].JumpForce, pointers[1].view) = (2, 3, TrackPointer.SIDE_VIEW);
		pointers[1].ApplySettingsToAllForwards();
		Assert.Equal(new[] { 0.7f, 2, 2, 2 }, pointers.Select(p => p.speed));
		Assert.Equal(TrackPointer.SIDE_VIEW, pointers[3].view);
		pointers[3].ApplySettingsToAllForwards();
		pointers[2].speed = 5;
		pointers[2].ApplySettingsToAllBackwards();
		Assert.Equal(new[] { 5f, 5, 5, 2 }, pointers.Select(p => p.speed));
		Assert.Equal(TrackPointer.PERSPECTIVE_VIEW, pointers[0].view);

		GameObject invoker = new GameObject("Invoker", typeof(JumpInvokerScript));
		Engine.DrawGizmos();
		// Four points on three chains must give 12 red spheres, 9 red lines and 3 yellow lines;
		// the only cube sits at (1,1,1).
		Assert.Equal(9, Gizmos.drawn.Count(d => d.kind == "Line" && d.color.Equals(Color.red)));
		Assert.Equal(12, Gizmos.drawn.Count(d => d.kind == "Sphere" && d.color.Equals(Color.red)));
		Assert.Equal(3, Gizmos.drawn.Count(d => d.kind == "Line" && d.color.Equals(Color.yellow)));
		Assert.Equal(new Vector3(1, 1, 1), Gizmos.drawn.Single(d => d.kind == "Cube").from);
		// A platform with a single point also puts its right lane point 0.2 units to the side.
		PlatformScript single = new GameObject("Single").AddComponent<PlatformScript>();
		single.AddPoint();
		Assert.Equal(new Vector3(0.2f, 1, 0), single.track.SpheresR[0].transform.position);

		TrackTest test = new GameObject("TrackTest").AddComponent<TrackTest>();
		for (int i = 0; i < 3; i++)
		{
			GameObject point = new GameObject("Point" + i, typeof(TrackPointTransform));
			point.transform.parent = test.transform;
			// The points are (0,0,0), (10,0,10) and (20,0,40), and Reset makes the TrackTest each
			// point's parent.
			point.transform.position = new Vector3(i * 10, 0, i * i * 10);
		}
		test.Reset();
		Assert.All(test.GetComponentsInChildren<TrackPointTransform>(), p => Assert.Same(test, p.parent));
		TrackPointTransform added = new GameObject("Added").AddComponent<TrackPointTransform>();
		// The new point goes 5 units past the last along the last segment: (20,0,40) plus
		// (10,0,30) normalised times 5, about (21.58, 0, 44.74), parented to the TrackTest.
		test.AddCameraPoint(added.transform);
		Vector3 last = new Vector3(20, 0, 40), before = new Vector3(10, 0, 10);
		Assert.Equal(last + (last - before).normalized * 5, added.transform.position);
		Assert.Same(test, added.parent);
		Assert.Same(test.transform, added.transform.parent);
		Engine.DrawGizmos();
		Assert.Equal(2, Gizmos.drawn.Count(d => d.kind == "Sphere" && d.radius == 2));
	}

	[Fact]
	public void TheJumpArcPreviewRisesAndEndsBelowItsPoint()
	{
		PlatformScript platform = EditorPlatform(2);
		TrackPointer pointer = platform.track.Spheres[0].GetComponent<TrackPointer>();
		pointer.EditorJumpInterface = true;
		// With jump force 0 no green arc is drawn; with force 2 the arc starts 5 to 7 units along
		// z, rises more than a unit above the point and ends below it.
		pointer.JumpForce = 0;
		Engine.DrawGizmos();
		Assert.DoesNotContain(Gizmos.drawn, d => d.color.Equals(Color.green));
		pointer.JumpForce = 2;
		pointer.EditorJumpTrajectoryPosition = 0.5f;
		Engine.DrawGizmos();
		float[] heights = Gizmos.drawn.Where(d => d.color.Equals(Color.green)).Select(d => d.from.y).ToArray();
		float y = pointer.transform.position.y;
		Assert.True(heights.Max() > y + 1);
		Assert.True(heights.Last() < y);
		Assert.All(heights.Take(heights.Length - 1), h => Assert.True(h >= y));
		Assert.InRange(Gizmos.drawn.First(d => d.color.Equals(Color.green)).from.z, 5, 7);
	}

	[Fact]
	public void TrackUpdateCutsAllChainsWhereOneIsShortOrBroken()
	{
		PlatformScript platform = EditorPlatform(5);
		Track track = platform.track;
		// Losing the last left point trims all three chains to four; losing the third right point
		// cuts all to two and destroys the later centre points, leaving six pointers.
		Object.DestroyImmediate(track.SpheresL[4]);
		track.Update();
		Assert.Equal(new[] { 4, 4, 4 }, new[] { track.Spheres.Count, track.SpheresR.Count, track.SpheresL.Count });
		GameObject cut = track.Spheres[3];
		Object.DestroyImmediate(track.SpheresR[2]);
		track.Update();
		Assert.Equal(new[] { 2, 2, 2 }, new[] { track.Spheres.Count, track.SpheresR.Count, track.SpheresL.Count });
		Assert.True(!cut);
		Assert.Equal(6, platform.GetComponentsInChildren<TrackPointer>().Length);
	}

	[Fact]
	public void LineLineIntersectionFindsOnlyCrossingsWithinTheFirstLine()
	{
		// The second line, from (5,0,-5) along (0,0,10), crosses at (5,0,0), inside the first line
		// from the origin to (10,0,0). It misses a first line ending at x 2, a parallel line and a
		// line raised 3 units, which leaves at at zero.
		Assert.True(TrackTest.LineLineIntersection(out Vector3 at, Vector3.zero, new Vector3(10, 0, 0), new Vector3(5, 0, -5), new Vector3(0, 0, 10)));
		Assert.Equal(new Vector3(5, 0, 0), at);
		Assert.False(TrackTest.LineLineIntersection(out at, Vector3.zero, new Vector3(2, 0, 0), new Vector3(5, 0, -5), new Vector3(0, 0, 10)));
		Assert.False(TrackTest.LineLineIntersection(out at, Vector3.zero, new Vector3(10, 0, 0), new Vector3(0, 0, 5), new Vector3(10, 0, 0)));
		Assert.False(TrackTest.LineLineIntersection(out at, Vector3.zero, new Vector3(10, 0, 0), new Vector3(5, 3, -5), new Vector3(0, 0, 10)));
		Assert.Equal(Vector3.zero, at);
	}

	[Fact]
	public void CombineChildrenMergesTheChildrenOfOneMaterialOnTheObject()
	{
		Harness.Fresh();
		Material shared = new Material { name = "A" };
		GameObject group = new GameObject("Group");
		// The group sits at x 100 and its parts at local x 0 and 10; a merged maximum x of 11
		// shows the vertices are in the group's local space, and 6 vertices are both triangles.
		group.transform.position = new Vector3(100, 0, 0);
		for (int i = 0; i < 2; i++)
		{
			GameObject part = new GameObject("Part" + i, typeof(MeshFilter), typeof(MeshRenderer));
			part.transform.parent = group.transform;
			part.transform.localPosition = new Vector3(i * 10, 0, 0);
			part.GetComponent<MeshFilter>().sharedMesh = new Mesh { vertices = new[] { Vector3.zero, Vector3.up, Vector3.right }, triangles = new[] { 0, 1, 2 } };
			part.GetComponent<MeshRenderer>().sharedMaterial = shared;
		}
		group.AddComponent<CombineChildren>();
		Engine.Step();
		MeshFilter merged = group.GetComponent<MeshFilter>();
		Assert.Equal("A", merged.renderer.sharedMaterial.name);
		Assert.Equal(6, merged.mesh.vertices.Length);
		Assert.Equal(11f, merged.mesh.vertices.Max(v => v.x));
		Assert.True(merged.renderer.enabled);
	}
}

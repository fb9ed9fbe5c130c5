// The tween demos: position, colour, paths, ease, iterations, ping-pong, and the chain's and flow's timelines.
using UnityEngine;
using Xunit;

public class TweenDemoTests : SmallScene
{
	/// <summary>
	/// Each cube gets a MeshRenderer with the shared material so tests can read its colour.
	/// </summary>
	static Transform Cube(string name, float x)
	{
		GameObject go = Make(name, null, x, 0f);
		go.AddComponent<MeshRenderer>().sharedMaterial = Mat();
		return go.transform;
	}

	/// <summary>
	/// Three cubes at x -2, 0 and 2.
	/// </summary>
	static Transform[] Cubes() { return new[] { Cube("Cube0", -2f), Cube("Cube1", 0f), Cube("Cube2", 2f) }; }

	[Fact]
	public void SimpleAndPathTweensPingPongForever()
	{
		Transform cube = Cube("Cube", 0f), walker = Cube("Walker", 1f), lookAt = Cube("LookAt", 0f);
		walker.position = new Vector3(1f, 1f, 0f);
		lookAt.position = new Vector3(0f, 0f, 10f);
		Make("Simple").AddComponent<SimpleTween>().cube = cube;
		PathTweenGUI path = Make("Path").AddComponent<PathTweenGUI>();
		path.cube = walker;
		path.optionalLookTarget = lookAt;
		Host.Run(2f);
		Near(new Vector3(4.5f, 2f, 0f), cube.position);
		// The demo route (0 0 0, 4 0 0, 4 4 0, 0 4 0) moved to start at the walker.
		Near(new Vector3(5f, 3f, 0f), walker.position);
		// The walker is expected to face the look target while it moves along the path.
		Near((lookAt.position - walker.position).normalized, walker.forward);
		Host.Run(2f);
		Near(new Vector3(9f, 4f, 0f), cube.position);
		Assert.Equal(Color.green, cube.GetComponent<Renderer>().material.color);
		Near(new Vector3(1f, 5f, 0f), walker.position);
		Host.Run(3f);
		Near(new Vector3(2.25f, 1f, 0f), cube.position);
		Near(new Vector3(4f, 1f, 0f), walker.position);
		NoErrors();
	}

	[Fact]
	public void ChainPlaysCubesInTurnAndFlowOverlapsThem()
	{
		Transform[] chained = Cubes();
		Make("Chain").AddComponent<TweenChainGUI>().cubes = chained;
		Transform[] flowing = Cubes();
		Make("Flow").AddComponent<TweenFlowGUI>().cubes = flowing;
		Vector3 up = new Vector3(2f, 8f, 0f);

		Host.Step(15);	// 0.5 s: each tween goes up (quad in) for 0.5 s and back for 0.5 s
		// At 0.5 s the chain's first cube is at the top of its rise while the second has not
		// moved.
		Near(chained[0].position - up, new Vector3(-2f, 0f, 0f));
		Assert.Equal(Color.magenta, chained[0].GetComponent<Renderer>().material.color);
		Near(new Vector3(0f, 0f, 0f), chained[1].position);
		Near(new Vector3(-2f, 0f, 0f) + up, flowing[0].position);
		// Quad in at half of its 0.5 s rise gives 0.5² = 0.25 of the rise, so the second flow cube
		// started 0.25 s after the first.
		Near(new Vector3(0f, 0f, 0f) + up * 0.25f, flowing[1].position);
		Near(new Vector3(2f, 0f, 0f), flowing[2].position);
		Host.Step(30);	// 1.5 s: the chain is on its second cube, the flow's first iteration is over
		Near(new Vector3(-2f, 0f, 0f), chained[0].position);
		Near(new Vector3(0f, 0f, 0f) + up, chained[1].position);
		Near(new Vector3(2f, 0f, 0f), flowing[2].position);
		// Flow completion is logged between about 2.95 s and 3.05 s of simulated time.
		Host.Run(1.45f);
		Assert.DoesNotContain("flow complete", Host.Log);
		Host.Run(0.1f);
		Assert.Single(Host.Log.FindAll(l => l == "flow complete"));
		// The chain's completion is logged between about 5.95 s and 6.05 s, once its last cube is
		// back at x 2.
		Host.Run(2.9f);
		Assert.DoesNotContain("chain complete", Host.Log);
		Host.Run(0.1f);
		Assert.Single(Host.Log.FindAll(l => l == "chain complete"));
		Near(new Vector3(2f, 0f, 0f), chained[2].position);
		// A further second passes and still only one chain completion appears in the log.
		Host.Run(1f);
		Assert.Single(Host.Log.FindAll(l => l == "chain complete"));
	}
}

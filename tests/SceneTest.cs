using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test plays in a new scene from the example's builder, with Modules back at its defaults.
/// </summary>
public abstract class SceneTest
{
	protected readonly Scene scene;
	protected readonly PlayerController player;
	protected readonly PagePlay page;

	protected SceneTest()
	{
		typeof(Modules).TypeInitializer.Invoke(null, null);
		scene = Scene.Build();
		player = scene.player;
		page = PagePlay.Instance;
	}

	protected static void Step(float seconds)
	{
		for (float t = 0; t < seconds - 0.001f; t += 1f / 60)
		{
			Engine.Step(1f / 60);
		}
	}

	/// <summary>
	/// Started on the ground: the first frame runs Start, then the release starts the run.
	/// </summary>
	protected void StartRun()
	{
		Step(1f / 60);
		player.InputRelease();
		Step(0.1f);
	}
}

using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test plays in a new scene from the example's builder, with Modules back at its defaults
/// and the log captured.
/// </summary>
public abstract class SceneTest
{
	protected readonly Scene scene;
	protected readonly PlayerController player;
	protected readonly PagePlay page;
	protected readonly StringWriter log = new StringWriter();
	static readonly FieldInfo[] modules = typeof(Modules).GetFields();
	static readonly object[] defaults = modules.Select(field => field.GetValue(null)).ToArray();

	protected SceneTest(string adUnitId = "ca-app-pub-test/1")
	{
		for (int i = 0; i < modules.Length; i++)
		{
			modules[i].SetValue(null, defaults[i]);
		}
		System.Console.SetOut(log);
		scene = Scene.Build(adUnitId);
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

	protected static void Frame()
	{
		Engine.Step(1f / 60);
	}

	protected int Count(string line)
	{
		return Regex.Matches(log.ToString(), Regex.Escape(line)).Count;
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

	protected static GameObject Thing(string tag, float x = 0, float y = 0)
	{
		var thing = new GameObject(tag) { tag = tag };
		thing.transform.position = new Vector3(x, y, 0);
		thing.AddComponent<Collider2D>();
		return thing;
	}

	protected static Obstacle MakeObstacle(ObstacleType type)
	{
		var obstacle = Thing("Untagged").AddComponent<Obstacle>();
		obstacle.obstacleType = type;
		return obstacle;
	}

	protected static Enemy MakeEnemy(EnemyType type)
	{
		var thing = Thing("Untagged");
		thing.SetActive(false);
		var enemy = thing.AddComponent<Enemy>();
		enemy.enemyType = type;
		thing.SetActive(true);
		return enemy;
	}

	/// <summary>
	/// A contact with other whose normal is (nx, ny), as physics hands it to OnCollisionEnter2D.
	/// </summary>
	protected static Collision2D Contact(Component other, float nx, float ny)
	{
		return new Collision2D { collider = other.GetComponent<Collider2D>(), contacts = new[] { new ContactPoint2D { normal = new Vector2(nx, ny) } } };
	}
}

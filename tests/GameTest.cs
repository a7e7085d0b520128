using Host;
using UnityEngine;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts the game afresh from its first scene, as the host does.</summary>
public abstract class GameTest
{
	protected GameTest()
	{
		Engine.Echo = false;
	}

	protected static GameManagerNew Manager => GameManagerNew.instance;

	protected static mPlayer Me => Manager._playerController._playerScript;

	/// <summary>Starts the first scene; configure sees its objects before they wake, as the inspector would.</summary>
	protected static void Boot(Action<GameObject> configure = null)
	{
		Scenes.Start(configure);
		Engine.Run(1);
	}

	protected static void AssertNoScriptError() =>
		Assert.True(Engine.ScriptErrors == 0, string.Join("\n", Engine.Logs.Where(l => l.Type == LogType.Exception).Select(l => l.Message)));
}

// The scenes of the build order, built in code the way the editor's scenes hold them.
using EngineHost;
using UnityEngine;

public static partial class Scenes
{
	public static void Register()
	{
		Engine.RegisterScene(SceneName.nSplash, () => {});
		Engine.RegisterScene(SceneName.nMain, BuildMainScene);
		Engine.RegisterScene(SceneName.nLoading, BuildLoadingScene);
		for (int i = 1; i <= 30; i++)
		{
			string name = "level" + i;
			Engine.RegisterScene(name, () => BuildLevel(name));
		}
		Engine.RegisterScene("level5_smallcar", () => BuildLevel("level5_smallcar"));
	}
}

// Stand-in for Unity's scene loading: the host names the scenes in build order and builds each one when it loads.
using System;
using System.Linq;

namespace UnityEngine.SceneManagement
{
	public struct Scene
	{
		public string name;
		public int buildIndex;
	}

	public static class SceneManager
	{
		// Not Unity's: the scene names in build order, given by the host.
		public static string[] scenesInBuild = new string[0];
		public static Action<Scene> sceneLoaded;
		static Scene active;

		public static Scene GetActiveScene()
		{
			return active;
		}

		public static void LoadScene(string sceneName)
		{
			LoadScene(Array.IndexOf(scenesInBuild, sceneName));
		}

		public static void LoadScene(int sceneBuildIndex)
		{
			foreach (var obj in Engine.objects.ToList())
				Object.Destroy(obj);
			active = new Scene { name = scenesInBuild[sceneBuildIndex], buildIndex = sceneBuildIndex };
			sceneLoaded?.Invoke(active);
		}

		// The load happens at the end of the next frame step.
		public static AsyncOperation LoadSceneAsync(int sceneBuildIndex)
		{
			var operation = new AsyncOperation();
			Engine.pendingLoad = () =>
			{
				LoadScene(sceneBuildIndex);
				operation.progress = 1;
			};
			return operation;
		}
	}
}

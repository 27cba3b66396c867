// Stand-in for the Unity engine (UnityEngine.SceneManagement: Scene, SceneManager, SceneUtility, LoadSceneMode). Scenes
// are names in the build list; their objects come from EngineLoop.SceneContents, built when the scene
// loads at the end of a frame. A Single load destroys every object not kept by DontDestroyOnLoad.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine.Events;

namespace UnityEngine.SceneManagement
{
	public enum LoadSceneMode
	{
		Single = 0,
		Additive = 1
	}

	public struct Scene
	{
		private readonly int m_handle;

		internal Scene(int handle)
		{
			m_handle = handle;
		}

		internal int Handle => m_handle;

		public string name => SceneManager.Data(m_handle)?.Name;

		/// <summary>-1 for an invalid scene.</summary>
		public int buildIndex => SceneManager.Data(m_handle)?.BuildIndex ?? -1;

		public bool isLoaded => SceneManager.Data(m_handle)?.IsLoaded ?? false;

		/// <summary>The scene's root objects, in creation order.</summary>
		public GameObject[] GetRootGameObjects()
		{
			if (!isLoaded)
			{
				throw new ArgumentException("The scene is not loaded.");
			}
			List<GameObject> roots = new List<GameObject>();
			foreach (GameObject go in GameObject.s_all)
			{
				if (!go.m_destroyed && go.m_transform.m_parent == null && go.m_scene == m_handle)
				{
					roots.Add(go);
				}
			}
			return roots.ToArray();
		}
	}

	public static class SceneUtility
	{
		/// <summary>The build index of a scene of the build list, from its path or name; -1 when it is not in the
		/// build. Unlike SceneManager.GetSceneByName, the scene need not be loaded.</summary>
		public static int GetBuildIndexByScenePath(string scenePath) => SceneManager.BuildIndexOf(Path.GetFileNameWithoutExtension(scenePath));
	}

	public static class SceneManager
	{
		internal const int DontDestroyOnLoadHandle = -1;

		internal sealed class SceneData
		{
			public int Handle;
			public string Name;
			public int BuildIndex;
			public bool IsLoaded;
		}

		private sealed class PendingOperation
		{
			public AsyncOperation Operation;
			public int BuildIndex;
			public LoadSceneMode Mode;
			public SceneData Unload;
		}

		private static readonly List<string> s_buildScenes = new List<string>();
		private static readonly Dictionary<int, SceneData> s_scenes = new Dictionary<int, SceneData>();
		private static readonly List<SceneData> s_loaded = new List<SceneData>();
		private static readonly List<PendingOperation> s_pending = new List<PendingOperation>();
		private static int s_nextHandle = 1;
		private static int s_activeHandle;
		/// <summary>The scene whose contents are being built; its objects wake up once all of them exist.</summary>
		private static int s_buildingHandle;

		public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;

		internal static SceneData Data(int handle) => s_scenes.TryGetValue(handle, out SceneData data) ? data : null;

		/// <summary>While a scene's contents are built, Awake and OnEnable wait until all its objects exist.</summary>
		internal static bool IsBuilding => s_buildingHandle != 0;

		internal static int HandleForNewObject() => s_buildingHandle != 0 ? s_buildingHandle : s_activeHandle;

		public static Scene GetActiveScene() => new Scene(s_activeHandle);

		/// <summary>The loaded scene of that name; an invalid scene when it is not loaded.</summary>
		public static Scene GetSceneByName(string name)
		{
			foreach (SceneData data in s_loaded)
			{
				if (data.Name == name)
				{
					return new Scene(data.Handle);
				}
			}
			return default;
		}

		public static Scene GetSceneByBuildIndex(int buildIndex)
		{
			foreach (SceneData data in s_loaded)
			{
				if (data.BuildIndex == buildIndex)
				{
					return new Scene(data.Handle);
				}
			}
			return default;
		}

		public static void LoadScene(string sceneName, LoadSceneMode mode = LoadSceneMode.Single) => LoadSceneAsync(sceneName, mode);

		public static void LoadScene(int sceneBuildIndex, LoadSceneMode mode = LoadSceneMode.Single) => LoadSceneAsync(sceneBuildIndex, mode);

		public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode = LoadSceneMode.Single)
		{
			int index = s_buildScenes.IndexOf(sceneName);
			if (index < 0)
			{
				Debug.LogError("Scene '" + sceneName + "' couldn't be loaded because it has not been added to the build settings.");
				return null;
			}
			return LoadSceneAsync(index, mode);
		}

		/// <summary>Queues the load; it happens at the end of the frame (once allowSceneActivation is true).</summary>
		public static AsyncOperation LoadSceneAsync(int sceneBuildIndex, LoadSceneMode mode = LoadSceneMode.Single)
		{
			if (sceneBuildIndex < 0 || sceneBuildIndex >= s_buildScenes.Count)
			{
				Debug.LogError("Scene with build index " + sceneBuildIndex + " couldn't be loaded because it has not been added to the build settings.");
				return null;
			}
			PendingOperation pending = new PendingOperation { Operation = new AsyncOperation(), BuildIndex = sceneBuildIndex, Mode = mode };
			s_pending.Add(pending);
			return pending.Operation;
		}

		/// <summary>Queues the unload of a loaded scene: its objects are destroyed at the end of the frame.</summary>
		public static AsyncOperation UnloadSceneAsync(string sceneName)
		{
			Scene scene = GetSceneByName(sceneName);
			if (!scene.isLoaded)
			{
				Debug.LogError("Scene to unload is invalid: " + sceneName);
				return null;
			}
			PendingOperation pending = new PendingOperation { Operation = new AsyncOperation(), Unload = Data(scene.Handle) };
			s_pending.Add(pending);
			return pending.Operation;
		}

		/// <summary>End of frame: carries out the loads and unloads queued before it, in order; a load held by
		/// allowSceneActivation = false holds back the ones after it.</summary>
		internal static void ProcessPending()
		{
			int count = s_pending.Count;
			for (int i = 0; i < count && s_pending.Count > 0; i++)
			{
				PendingOperation pending = s_pending[0];
				if (pending.Unload == null && !pending.Operation.allowSceneActivation)
				{
					return;
				}
				s_pending.RemoveAt(0);
				if (pending.Unload != null)
				{
					Unload(pending.Unload);
				}
				else
				{
					Load(pending.BuildIndex, pending.Mode);
				}
				pending.Operation.Complete();
			}
		}

		private static void Load(int buildIndex, LoadSceneMode mode)
		{
			if (mode == LoadSceneMode.Single)
			{
				foreach (GameObject go in GameObject.s_all.ToArray())
				{
					if (!go.m_destroyed && go.m_transform.m_parent == null && go.m_scene != DontDestroyOnLoadHandle)
					{
						Object.DestroyNow(go);
					}
				}
				foreach (SceneData old in s_loaded)
				{
					old.IsLoaded = false;
				}
				s_loaded.Clear();
			}
			SceneData data = new SceneData { Handle = s_nextHandle++, Name = s_buildScenes[buildIndex], BuildIndex = buildIndex, IsLoaded = true };
			s_scenes[data.Handle] = data;
			s_loaded.Add(data);
			if (mode == LoadSceneMode.Single || Data(s_activeHandle)?.IsLoaded != true)
			{
				s_activeHandle = data.Handle;
			}

			// The scripts added while the scene is built wake up once all its objects exist, in the order they were added.
			int firstNew = EngineLoop.s_behaviours.Count;
			s_buildingHandle = data.Handle;
			try
			{
				if (EngineLoop.SceneContents.TryGetValue(data.Name, out Action build))
				{
					build();
				}
			}
			finally
			{
				s_buildingHandle = 0;
			}
			foreach (MonoBehaviour behaviour in EngineLoop.s_behaviours.GetRange(firstNew, EngineLoop.s_behaviours.Count - firstNew))
			{
				if (!behaviour.m_destroyed && behaviour.m_gameObject.activeInHierarchy)
				{
					behaviour.OnBecameActive();
				}
			}
			sceneLoaded?.Invoke(new Scene(data.Handle), mode);
		}

		private static void Unload(SceneData data)
		{
			if (!data.IsLoaded)
			{
				return;
			}
			foreach (GameObject go in GameObject.s_all.ToArray())
			{
				if (!go.m_destroyed && go.m_transform.m_parent == null && go.m_scene == data.Handle)
				{
					Object.DestroyNow(go);
				}
			}
			data.IsLoaded = false;
			s_loaded.Remove(data);
			if (s_activeHandle == data.Handle)
			{
				s_activeHandle = s_loaded.Count > 0 ? s_loaded[0].Handle : 0;
			}
		}

		internal static int BuildIndexOf(string sceneName) => s_buildScenes.IndexOf(sceneName);

		internal static void SetBuildScenes(string[] names)
		{
			s_buildScenes.Clear();
			s_buildScenes.AddRange(names);
		}

		/// <summary>No scene loaded, nothing queued (engine reset).</summary>
		internal static void Reset()
		{
			s_scenes.Clear();
			s_loaded.Clear();
			s_pending.Clear();
			s_activeHandle = 0;
			s_buildingHandle = 0;
		}
	}
}

using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Com.Pelnerix.Stores
{
	/// <summary>
	/// Keeps objects across scene loads. The start scene loads each skin scene additively, hands it
	/// here, then unloads it: its objects survive, inactive, under this manager.
	/// </summary>
	public class PoolingManager : MonoBehaviour
	{
		public static PoolingManager Instance;

		private void Awake()
		{
			Instance = this;
			DontDestroyOnLoad(gameObject);
		}

		public IEnumerator AddSceneToPool(Scene scene)
		{
			foreach (GameObject root in scene.GetRootGameObjects())
			{
				root.SetActive(false);
				root.transform.SetParent(transform);
			}
			yield break;
		}
	}
}

/*
 * Keeps one persistent registry of prefab collections set up in the inspector, and loads, unloads
 * and instantiates them on request. A collection is found by matching a ResourcesCollection enum
 * member's name to ResourceCollection.Name. A resource is found by matching an enum value's name
 * to the prefab's AssetName. When loading finds PoolAmount above zero, it makes that many inactive
 * copies under the manager. GetPooledObject later reuses an inactive copy from the list kept for
 * that enum member name, or instantiates another.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// GetPooledObject calls ResetPooledObject before handing back a reused object. A reused object
/// without this component makes it log an error and return null.
/// </summary>
public interface IPooledObject {
  void ResetPooledObject ();
}

public class ResourcesManager : MonoBehaviour {
  public static ResourcesManager Instance;

  [Serializable]
  public class ResourceCollection {
    /// <summary>
    /// Must equal a ResourcesCollection member name for the enum-based lookups; UnoadCollection
    /// compares raw strings against it instead.
    /// </summary>
    public string Name;
    public List<ResourceInformation> Resources;
  }

  [Serializable]
  public class ResourceInformation {
    [DelayedAssetType(typeof(GameObject))]
    public DelayedAsset Prefab;
    /// <summary>
    /// Number of inactive copies made when the resource is loaded; zero or less means none are made
    /// ahead of time.
    /// </summary>
    public int PoolAmount;
  }

  [SerializeField]
  private List<ResourceCollection> m_collections;

  /// <summary>
  /// Keyed by enum member name only, so same-named members of different enums share one list; it
  /// holds every object from SpawnNewObject, active or not.
  /// </summary>
  private Dictionary<string, List<GameObject>> m_pooledObjects = new Dictionary<string, List<GameObject>>();

  /// <summary>
  /// The first instance becomes Instance and later ones destroy their own GameObject. It is
  /// detached from its parent because DontDestroyOnLoad only works on root objects.
  /// </summary>
  void Awake () {
    if (Instance != null) {
      Destroy (gameObject);
      return;
    }

    Instance = this;
    gameObject.transform.SetParent (null);
    DontDestroyOnLoad (gameObject);
  }

  /// <summary>
  /// Get the collection matching the given name
  /// Load the collection resources.
  /// If a resource has pooling, pool it.
  ///
  /// You can use the type to get the path and DOES NOT have 
  /// to call LoadCollection(LODIngameA_Resources.ResourcesCollection.LODIngameA_Resources).
  /// </summary>
  public void LoadCollection (ResourcesCollection collection) {
    // String match on the member name: member Foo selects the collection named "Foo".
    var c = m_collections.Find (a => a.Name == Enum.GetName (typeof (ResourcesCollection), collection));
    if (c == null) {
      Debug.LogError ("Unknown collection = " + collection);
      return;
    }

    // The resource enum is found by reflection from the name, e.g. "ResourcesFoo". It is used only
    // for pooling, and Type.GetType returns null if the calling assembly has no such type.
    string EnumName = "Resources" + c.Name;
    var type = Type.GetType (EnumName);
    c.Resources.ForEach((r) => {
      r.Prefab.Load ();
      // Pooling runs right after each prefab loads, through the public overload that looks the
      // collection up again.
      if (r.PoolAmount > 0)
        LoadPool (collection, GetResourceClassByName (r.Prefab.AssetName, type));
    });
  }

  /// <summary>
  /// Linear scan of the enum's members comparing names; throws when no member matches the asset
  /// name.
  /// </summary>
  public static System.Enum GetResourceClassByName (string prefabAssetName, Type enumType) {
    foreach (var resourceClass in Enum.GetValues(enumType)) {
      if (Enum.GetName (enumType, resourceClass) == prefabAssetName)
        return (System.Enum)resourceClass;
    }

    throw new Exception ("Unknown resource class " + prefabAssetName);
  }

  public void LoadCollectionAsync (ResourcesCollection collection, Action callBack) {
    var c = GetResourceCollection (collection);
    if (c == null) {
      Debug.LogError ("Unknown collection = " + collection);
      return;
    }

    // The coroutine walks this copy, so changes to the collection's list while loading runs do not
    // disturb the iteration.
    List<ResourceInformation> asyncLoadRequest = new List<ResourceInformation> ();
    c.Resources.ForEach ((r) => {
      asyncLoadRequest.Add (r);
    });
      
    string EnumName = "Resources" + c.Name;
    var type = Type.GetType (EnumName);
    // The callback runs only after every resource has loaded; it never runs if the collection is
    // unknown.
    StartCoroutine (WaitLoadRequestEnd (asyncLoadRequest, type, callBack));
  }

  private ResourceCollection GetResourceCollection (ResourcesCollection collection) {
    return m_collections.Find (c => c.Name == Enum.GetName (typeof (ResourcesCollection), collection));
  }

  /// <summary>
  /// Loads run one at a time: each waits until IsDone before the next starts, and a resource's pool
  /// is filled as soon as it loads.
  /// </summary>
  IEnumerator WaitLoadRequestEnd (List<ResourceInformation> loadRequests, Type enumType, Action callBack) {
    foreach (var loadRequest in loadRequests) {
      var asyncLoadRequest = loadRequest.Prefab.LoadAsync ();
      yield return new WaitUntil (() => { return asyncLoadRequest.IsDone; });
      if (loadRequest.PoolAmount > 0)
        LoadPool (loadRequest, GetResourceClassByName (loadRequest.Prefab.AssetName, enumType));
    }

    if (callBack != null)
      callBack ();
  }

  /// <summary>
  /// Single-resource variant that hands the loaded asset, cast to GameObject, to the callback.
  /// </summary>
  IEnumerator WaitLoadRequestEnd (ResourceInformation loadRequest, Type enumType, Action<GameObject> callBack) {
    var asyncLoadRequest = loadRequest.Prefab.LoadAsync ();
    yield return new WaitUntil (() => { return asyncLoadRequest.IsDone; });

    if (loadRequest.PoolAmount > 0)
      LoadPool (loadRequest, GetResourceClassByName (loadRequest.Prefab.AssetName, enumType));

    if (callBack != null)
      callBack ((GameObject)asyncLoadRequest.Asset);
  }

  /// <summary>
  /// Finds the LODIngameA_Resources.ResourcesCollection.LODIngameA_Resources collection and UNLOAD it's resources.
  ///
  /// You can use the type to get the path and DOES NOT have 
  /// to call UnoadCollection(LODIngameA_Resources.ResourcesCollection.LODIngameA_Resources).
  /// The pooled objects will NOT be unloaded.
  /// </summary>
  public void UnoadCollection (string collectionName) {
    // Calls Unload on each prefab; objects already in m_pooledObjects stay in their lists.
    var c = m_collections.Find (a => a.Name == collectionName);
    if (c == null) {
      Debug.LogError ("Unknown collection = " + collectionName);
      return;
    }

    c.Resources.ForEach ((r) => {
        r.Prefab.Unload ();
    });
  }

  /// <summary>
  /// Finds the resource matching the given collection and resource class name and returns it.
  /// 
  /// You can use the type to get the path and DOES NOT have to call
  /// GetResource(LODIngameA_Resources.ResourcesCollection.LODIngameA_Resources, LODIngameA_Resources.LODIngameA_Resources.resourceClassName).
  /// </summary>
  public GameObject GetResource (ResourcesCollection collection, Enum resourceClass) {
    var c = GetResourceCollection (collection);
    if (c == null) {
      Debug.LogError ("Unknown collection = " + collection);
      return null;
    }

    var type = resourceClass.GetType();
    // The enum type comes from the value itself, so any enum whose member name equals an AssetName
    // works.
    var r = c.Resources.Find (a => a.Prefab.AssetName == Enum.GetName (type, resourceClass));
    if (r == null) {
      Debug.LogError ("Unknown resource = " + resourceClass);
      return null;
    }

    return (GameObject)r.Prefab.Load ();
  }

  public void GetResourceAsync (ResourcesCollection collection, Enum resourceClass, Action<GameObject> callBack) {
    var c = GetResourceCollection (collection);
    if (c == null) {
      Debug.LogError ("Unknown collection = " + collection);
      return;
    }

    var type = resourceClass.GetType();
    var r = c.Resources.Find (a => a.Prefab.AssetName == Enum.GetName (type, resourceClass));
    if (r == null) {
      Debug.LogError ("Unknown resource = " + resourceClass);
      return;
    }

    // On an unknown collection or resource the callback is never called.
    StartCoroutine (WaitLoadRequestEnd (r, type, callBack));
  }

  /// <summary>
  /// Finds the resource matching the given collection and resource class name,
  /// instantiates it and returns the given component.
  /// 
  /// You can use the type to get the path and DOES NOT have to call
  /// Instantiate<LODIngameA_Resources.LODIngameA_Resources.LODIngameAResource>(LODIngameA_Resources.ResourcesCollection.LODIngameA_Resources, LODIngameA_Resources.LODIngameA_Resources.resourceClassName).
  /// </summary>
  public T Instantiate<T> (ResourcesCollection collection, Enum resrouceClass) where T : MonoBehaviour {
    var r = GetResource (collection, resrouceClass);
    if (r == null)
      return null;

    // GetComponent looks only on the new root object and gives null when T is absent there.
    return Instantiate (r).GetComponent<T> ();
  }

  /// <summary>
  /// Finds the resource matching the given collection and resource class name
  /// and instantiates it.
  /// 
  /// You can use the type to get the path and DOES NOT have to call
  /// Instantiate<LODIngameA_Resources.LODIngameA_Resources.LODIngameAResource>(LODIngameA_Resources.ResourcesCollection.LODIngameA_Resources, LODIngameA_Resources.LODIngameA_Resources.resourceClassName).
  /// </summary>
  public GameObject Instantiate (ResourcesCollection collection, Enum resrouceClass) {
    var r = GetResource (collection, resrouceClass);
    if (r == null)
      return null;

    return Instantiate (r);
  }

  /// <summary>
  /// Each copy goes through SpawnNewObject so it is listed in m_pooledObjects. It is parented to
  /// the manager, so it persists across scene loads with it. It is deactivated so GetPooledObject
  /// treats it as free.
  /// </summary>
  private void LoadPool(ResourceInformation resourceInformation, Enum resourceClass) {
    for(var i = 0; i < resourceInformation.PoolAmount; i++) {
      var go = SpawnNewObject(resourceClass, (GameObject)resourceInformation.Prefab.Load());
      go.transform.SetParent(this.transform);
      go.SetActive(false);
    }
  }

  public void LoadPool (ResourcesCollection collection, Enum resourceClass) {
    var c = GetResourceCollection (collection);
    if (c == null) {
      Debug.LogError ("Unknown collection = " + collection);
      return;
    }

    var type = resourceClass.GetType();
    var r = c.Resources.Find (a => a.Prefab.AssetName == Enum.GetName (type, resourceClass));
    if (r == null) {
      Debug.LogError ("Unknown resource = " + resourceClass);
      return;
    }

    LoadPool(r, resourceClass);
  }

  /// <summary>
  /// The prefab is loaded synchronously first; an unknown collection or resource returns null
  /// before any pool list is touched.
  /// </summary>
  public GameObject GetPooledObject (ResourcesCollection collection, System.Enum resourceClass) {
    var prefab = GetResource (collection, resourceClass);
    if (prefab == null) {
      Debug.LogError ("Unknown pool object = " + resourceClass);
      return null;
    }

    var type = resourceClass.GetType();
    var name = Enum.GetName (type, resourceClass);
    name = name.ToString ();

    List<GameObject> gameObjects = null;

    // If no list exists yet for this name, an empty one is registered, so the scan below finds
    // nothing and a new object is spawned.
    if (!m_pooledObjects.TryGetValue (name, out gameObjects) && !m_pooledObjects.ContainsKey (name)) {
      gameObjects = new List<GameObject> ();
      m_pooledObjects.Add (name, gameObjects);
    }

    // A free object is one inactive in the hierarchy. The first one found is reset and returned
    // without being activated.
    for (var i = 0; i < gameObjects.Count; i++) {
      var go = gameObjects [i];
      if (go.activeInHierarchy == false) {
        var pooledObject = go.GetComponent<IPooledObject> ();
        if (pooledObject == null) {
          Debug.LogError ("Pooled object must have an IPooledObject attached : " + go.name);
          return null;
        }
        pooledObject.ResetPooledObject ();
        return go;
      }
    }
    // No free object: a new instance is made and added to the list. Unlike LoadPool, it is neither
    // parented nor deactivated here.
    var go1 = SpawnNewObject (resourceClass, prefab);
    return go1;
  }

  /// <summary>
  /// Instantiates the prefab and appends it to the list for the enum member name, creating that
  /// list on first use.
  /// </summary>
  private GameObject SpawnNewObject (System.Enum resourceClass, GameObject prefab) {
    var type = resourceClass.GetType ();
    var name = Enum.GetName (type, resourceClass);
    var go = Instantiate (prefab);
    if (!m_pooledObjects.ContainsKey (name))
      m_pooledObjects.Add (name, new List<GameObject>());
    m_pooledObjects [name].Add (go);
    return go;
  }
}

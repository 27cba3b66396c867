/*
 * Base unit asset with max life and a visual id. GetOrLoadVisual loads the visual once and caches
 * it outside serialization.
 */
using UnityEngine;

[System.Serializable]
public class UnitData : ScriptableObject
{
    public float LifeMax;
    public ResourcesFightVisual Visual;

    [System.NonSerialized]
    private GameObject _lazyVisual;

    public GameObject GetOrLoadVisual()
    {
        if (_lazyVisual == null)
        {
            _lazyVisual = ResourcesManager.Instance.GetResource(ResourcesCollection.FightVisual, Visual);
        }

        return _lazyVisual;
    }
}

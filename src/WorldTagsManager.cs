/*
 * Indexes the children of a scene object named WorldTags by name so their positions can be looked
 * up later; Initialize must run before GetPosition.
 */
using System.Collections.Generic;
using UnityEngine;

class WorldTagsManager
{
    private Dictionary<string, Transform> m_worldTags = new Dictionary<string, Transform>();

    public WorldTagsManager()
    {

    }

    public void Initialize()
    {
        // GameObject.Find returns null if no active object has this name, and two children with
        // the same name make Add throw.
        GameObject tagsObject = GameObject.Find("WorldTags");

        for (int i = 0; i < tagsObject.transform.childCount; i++)
        {
            Transform child = tagsObject.transform.GetChild(i);
            m_worldTags.Add(child.name, child);
        }
    }
    
    public Vector3 GetPosition(string name)
    {
        Transform t;
        if(!m_worldTags.TryGetValue(name, out t))
        {
            Debug.LogError("can't find worldtag " + name);
            // A missing tag is logged and yields the origin instead of throwing.
            return Vector3.zero;
        }

        return t.position;
    }
}

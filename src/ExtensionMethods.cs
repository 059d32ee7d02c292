/*
 * Extends GameObject with searches over its whole hierarchy, inactive objects included, by tag or
 * name; each call collects every Transform under the object, the object itself included, and
 * compares them one by one.
 */
using UnityEngine;
using System.Collections.Generic;

//since GameObject.FindGameObject().FindChild() is missing, we create it by ourselves
public static class ExtensionMethods
{
    //Find a child recursively
    public static GameObject GetChildWithTag(this GameObject gameObj, string tagName)
    {
        // Returns the first match in GetComponentsInChildren order, so the root itself wins when
        // it carries the tag; null when nothing matches.
        Transform[] trans = gameObj.GetComponentsInChildren<Transform>(true);
        foreach (Transform t in trans)
        {
            if (t.gameObject.tag == tagName)
            {
                return t.gameObject;
            }
        }
        return null;
    }

    public static GameObject GetChildWithName(this GameObject gameObj, string name)
    {
        Transform[] trans = gameObj.GetComponentsInChildren<Transform>(true);
        foreach (Transform t in trans)
        {
            if (t.gameObject.name == name)
            {
                return t.gameObject;
            }
        }
        return null;
    }

    //Find a childs with the tag specified
    public static GameObject[] GetChildrenWithTag(this GameObject gameObj, string tagName)
    {
        Transform[] trans = gameObj.GetComponentsInChildren<Transform>(true);
        List<GameObject> objList = new List<GameObject>();

        foreach (Transform t in trans)
        {
            if (t.gameObject.tag == tagName)
            {
                objList.Add(t.gameObject);
            }
        }
        // Empty array, never null, when no object carries the tag.
        return objList.ToArray();
    }
}

/*
 * Loads the NGUIAtlases prefab through ResourcesManager when the object wakes, then sets each
 * listed reference atlas to a fresh copy of the matching child atlas in that prefab. The coroutine
 * waits for the load to finish before it reads ResourcesManager.Instance.ObjIntance.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;

public class AtlasManager : MonoBehaviour
{
    UIAtlas _replacementAtlas;
    UIFont _replacementFont;
    public List<UIAtlas> references;
    public List<UIAtlas> fontReferences;
    public string referencesPrefix = "Ref";
    void Awake()
    {
        StartCoroutine(Init());
    }

    IEnumerator Init()
    {
        yield return StartCoroutine(ResourcesManager.Instance.LoadResource<GameObject>("NGUIAtlases"));
        Debug.Log(ResourcesManager.Instance.ObjIntance);
        GameObject targetObj = ResourcesManager.Instance.ObjIntance as GameObject;
        for (int i = 0; i < references.Count; i++)
        {
            Debug.Log(references[i].name);
            // IndexOf returns -1 when the prefix is absent, and that reference is left unchanged.
            int index = references[i].name.IndexOf(referencesPrefix);

            string name = string.Empty;
            if (index > -1)
            {
                // Drops the first referencesPrefix.Length characters, so with the default "Ref" a
                // reference named "RefHud" looks for the child "Hud".
                name = references[i].name.Substring(referencesPrefix.Length);
                Debug.Log(name + "");
                GameObject go = Instantiate((targetObj.transform.FindChild(name)).gameObject) as GameObject;
                Debug.Log(go);
                UIAtlas atlas = go.GetComponent<UIAtlas>();
                _replacementAtlas = atlas;
                references[i].replacement = _replacementAtlas;
            }
            
        }
    }
}

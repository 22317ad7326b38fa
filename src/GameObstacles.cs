/*
 * Gathers NavMeshAgent components from game objects into one shared, lazily created list, which
 * callers extend singly or in batches, or rebuild from a list of characters. The list stays null
 * until an add or clear creates it.
 */
using System.Collections.Generic;
using UnityEngine;

public class GameObstacles
{
    private static GameObstacles instance;
    /// <summary>
    /// Created on first access and never replaced, so every caller shares this one instance.
    /// </summary>
    public static GameObstacles Instance { get { return instance ?? (instance = new GameObstacles()); } }

    public List<NavMeshAgent> DynamicObstacles { get; set; }

    public void AddDynamicObstacles(List<GameObject> dynamicObstacles)
    {
        if (DynamicObstacles == null)
            DynamicObstacles = new List<NavMeshAgent>();
        
        for (int i = 0; i < dynamicObstacles.Count; i++)
        {
            DynamicObstacles.Add(dynamicObstacles[i].GetComponent<NavMeshAgent>());
        }
    }

    public void AddDynamicObstacle(GameObject dynamicObstacle)
    {
        if (DynamicObstacles == null)
            DynamicObstacles = new List<NavMeshAgent>();

        DynamicObstacles.Add(dynamicObstacle.GetComponent<NavMeshAgent>());
    }

    public void UpdateDynamicObstacles(List<NVCharacterBehaviour> dynamicObstacles)
    {
        // Clearing first makes the list mirror the given characters, so three characters leave
        // three agents rather than adding to earlier entries.
        Clear();

        for (int i = 0; i < dynamicObstacles.Count; i++)
        {
            AddDynamicObstacle(dynamicObstacles[i].gameObject);
        }
    }

    public void Clear()
    {
        // Creating the list here too means DynamicObstacles is non-null after any Clear.
        if (DynamicObstacles == null)
        {
            DynamicObstacles = new List<NavMeshAgent>();
        }
        else
        {
            DynamicObstacles.Clear();
        }
    }
}

/*
 * Builds the comic gallery. It plays the lair song, sorts the comic IDs from
 * GameSettingsManager.comicInfo numerically and places one copy of the initial prefab per comic
 * under scroll, in a four-column grid. Locked comics get their button collider disabled.
 */
using UnityEngine;
using System.Collections;

public class GenComics : MonoBehaviour {
	public GameObject scroll;
	public GameObject initial;
	private float initialX = -305f;
	private float initialY = 205f;
	private float strideX = 220.0f;
	private float strideY = 200.0f;
	
	private int spacesX = 4;
		
	void Start()
	{
		AudioManager.GetInstance().ChangeBackgroundSong("lair");
		System.Collections.ICollection ICollection = GameSettingsManager.comicInfo.Keys;
		
		string[] numbers = new string[ICollection.Count];
		int u = 0;
		
		int nOffsetRow = 0;
		
		foreach (string key in ICollection)
		{
			numbers[u] = key;
			u++;
		}
		
		// Swap sort by integer value, so "10" comes after "9". Every key must parse as Int32, or
		// Convert throws.
		for(int i = 0;i<numbers.Length;i++)
		{
			for(int j = i;j<numbers.Length;j++){
				if(System.Convert.ToInt32(numbers[i])>System.Convert.ToInt32(numbers[j])){
					string t = numbers[i];
					numbers[i] = numbers[j];
					numbers[j] = t;
				}
			}
		}
		
		for(int i = 0;i<numbers.Length;i++)
		{
			GameObject GameObjectTMP = Instantiate(initial) as GameObject;
			ViewComic v_script = GameObjectTMP.GetComponent<ViewComic>();
			
			v_script.current  = System.Convert.ToInt32(numbers[i]);
			// comicUnlock must hold a bool for every comic ID in comicInfo.
			v_script.unlocked = (bool)GameSettingsManager.comicUnlock[v_script.current +string.Empty];
			if(!v_script.unlocked){
				GameObjectTMP.transform.Find("Button").GetComponent<ColliderButton>().DisableCollider();
			}

			GameObjectTMP.name = "comic" + v_script.current;
			
			v_script.Init();
			
			
			// The row moves on at every fourth item, and this 4 must match spacesX. For example,
			// i=5 lands in row 1, column 1, at x=-305+220=-85 and y=205-200=5.
			if((i % 4 == 0) && (i != 0))
			{
				nOffsetRow++;
			}
			
			GameObjectTMP.transform.parent = scroll.transform;
			GameObjectTMP.transform.localPosition = new Vector3(initialX + (strideX * (i % spacesX)), initialY - strideY * nOffsetRow,0);
			GameObjectTMP.transform.localScale = new Vector3(1f,1f,1f);
		}
	}
}

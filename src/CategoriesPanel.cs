/*
 * Rebuilds an NGUI grid with one scaled CategoryNode per category name, in sorted order, after
 * clearing the old children.
 */
using UnityEngine;
using System.Collections;

public class CategoriesPanel : MonoBehaviour {

	public GameObject CategoryNode;
	public UIGrid Grid;

	public  IEnumerator setCategories(string[] Categories)
	{
		
		yield return StartCoroutine(ClearGrid());

		// About half the names per line, at least 3: 7 names give round(3.8)=4, while 4 names give
		// 2, raised to 3.
		int maxperLine = Mathf.RoundToInt(Categories.Length/2f+0.3f);

		if(maxperLine<3)
			maxperLine=3;

		Grid.maxPerLine = maxperLine;

		// Array.Sort reorders the caller's array in place.
		System.Array.Sort(Categories);
		GameObject Helper=null;
		for(int i=0;i<Categories.Length;i++)
		{
			Helper=null;

			Helper=NGUITools.AddChild(Grid.gameObject, CategoryNode);
			Helper.transform.localScale=new Vector3(0.6f,0.6f,1f);
			Helper.GetComponent<CategoryNode>().setCategory(Categories[i]);
		}
		
		Grid.Reposition();
		
	}

	IEnumerator ClearGrid()
	{
		foreach(Transform child in Grid.transform) {
			Destroy(child.gameObject);
		}
		
		yield return new WaitForEndOfFrame();
		
		Resources.UnloadUnusedAssets();
	}
}

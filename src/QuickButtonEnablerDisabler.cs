/*
 * On click, sets each ObjList object active or inactive by its Enable flag, and when isDiamonds is
 * true does the same for currencyObjs afterwards.
 */
using UnityEngine;

public class QuickButtonEnablerDisabler : MonoBehaviour 
{
	[System.Serializable]
	public class EnablerDisablerObj
	{
		[SerializeField]
		public GameObject MyObject;
		public bool Enable;
	}
	
	public EnablerDisablerObj[] ObjList;
	public bool isDiamonds;
	public EnablerDisablerObj[] currencyObjs;
	
	private void OnClick()
	{
		for(int i = 0; i < ObjList.Length; ++i)
		{
			ObjList[i].MyObject.SetActive(ObjList[i].Enable);
		}
		if(isDiamonds)
		{
			for(int i = 0; i < currencyObjs.Length; ++i)
			{
				currencyObjs[i].MyObject.SetActive(currencyObjs[i].Enable);
			}
		}
	}
}

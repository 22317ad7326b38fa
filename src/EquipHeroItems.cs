/*
 * Loads equipment and weapon objects by ID through LoadAssets.fromStreamingAssets and parents them
 * to slot transforms at zero local offset. LoadAllEquipment maps Equipment[i] to
 * trs_EquipmentSlotReference[i]. The Swap methods destroy the slot's first child, wait for the end
 * of the frame, load the replacement and unload unused assets. All of these are coroutines, so
 * they must be run with StartCoroutine.
 */
using UnityEngine;
using System.Collections;

public class EquipHeroItems : MonoBehaviour {

	public LoadAssets 				LoadAsset;
	public Transform[]				trs_EquipmentSlotReference;
	public Transform				trs_WeaponSlotReference;
	
	public IEnumerator LoadAllEquipment(string[] Equipment)
	{
		GameObject Helper = null;
		
		for(int i = 0; i < Equipment.Length; i++)
		{
			// An empty ID leaves its slot unfilled. Equipment may not be longer than the slot
			// array.
			if(Equipment[i] != string.Empty)
			{
				Helper = null;
				
				// Helper is used right after this wait, so the callback must have set it.
				yield return StartCoroutine(LoadAsset.fromStreamingAssets(Equipment[i],(value)=>{Helper = value;}));
				
				Helper.transform.parent = trs_EquipmentSlotReference[i];
				Helper.transform.localPosition = new Vector3(0f,0f,0f);
			}
		}
		
		yield break;
	}
	
	public IEnumerator LoadWeapon(string Weapon)
	{
		if(Weapon != string.Empty)
		{
			GameObject Helper = null;
			yield return StartCoroutine(LoadAsset.fromStreamingAssets(Weapon,(value)=>{Helper = value;}));
				
			Helper.transform.parent = trs_WeaponSlotReference;
			Helper.transform.localPosition = new Vector3(0f,0f,0f);

			Helper = null;
		}
	}	
	
	
	
	public IEnumerator SwapEquipment(string EquipmentID,int SlotID)
	{
		// Only child 0 is removed, so each slot holds at most one item.
		if(trs_EquipmentSlotReference[SlotID].childCount != 0)
			DestroyImmediate(trs_EquipmentSlotReference[SlotID].GetChild(0).gameObject,true);
		
		yield return new WaitForEndOfFrame();
		
		if(EquipmentID != string.Empty)
		{
			GameObject Helper = null;
			yield return StartCoroutine(LoadAsset.fromStreamingAssets(EquipmentID,(value)=>{Helper = value;}));
			
			Helper.transform.parent = trs_EquipmentSlotReference[SlotID];
			Helper.transform.localPosition = new Vector3(0f,0f,0f);
		}
		
		// This also runs when the ID is empty, so clearing a slot frees its unused assets too.
		Resources.UnloadUnusedAssets();
		
		yield break;
	}
	
	
	public IEnumerator SwapWeapon(string WeaponID)
	{
		if(trs_WeaponSlotReference.childCount != 0)
			DestroyImmediate(trs_WeaponSlotReference.GetChild(0).gameObject,true);
		
		yield return new WaitForEndOfFrame();
		
		if(WeaponID != string.Empty)
		{
			GameObject Helper = null;
			yield return StartCoroutine(LoadAsset.fromStreamingAssets(WeaponID,(value)=>{Helper = value;}));
			
			Helper.transform.parent = trs_WeaponSlotReference;
			Helper.transform.localPosition = new Vector3(0f,0f,0f);
		}
		
		Resources.UnloadUnusedAssets();
		
		yield break;
	}
}

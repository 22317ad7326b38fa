/*
 * Pools grenade objects cloned from a child named W_Grenade, so throws reuse instances. Init must
 * run first: it creates the shared queue, prepares the template and fills the pool with three
 * clones. Dequeue enables one grenade's Grenade component and records it as current, and Enqueue
 * disables a grenade and returns it to the pool. The private handlers pass each throwing stage on
 * as a message to that current grenade.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GrenadeManager : MonoBehaviour
{
	/// <summary>
	/// Static, so Enqueue works without an instance; each Init replaces it with an empty queue.
	/// </summary>
	public static Queue<GameObject>	grenades;
	private GameObject				grenadeMold;
	private GameObject				currentGrenade;
	private NVCharacterBehaviour	player;

	public void Init(NVCharacterBehaviour player)
	{
		this.player = player;
		grenades = new Queue<GameObject>();
		grenadeMold = transform.FindChild("W_Grenade").gameObject;
		grenadeMold.layer = 4;
		grenadeMold.GetComponent<Grenade>().Init(player);
		for(int i = 0; i < 3; i++)
		{
			GenerateGrenade();
		}
		// The template stays in place but inactive as a Grenade; only the clones are handed out.
		grenadeMold.GetComponent<Grenade>().enabled = false;
	}
	public GameObject Dequeue()
	{
		// An empty pool grows by one clone instead of failing.
		if(grenades.Count == 0)
		{
			GenerateGrenade();
		}
		currentGrenade = grenades.Dequeue();
		currentGrenade.GetComponent<Grenade>().enabled = true;
		return currentGrenade;
	}
	public static void Enqueue(GameObject grenade)
	{
		grenade.GetComponent<Grenade>().enabled = false;
		grenades.Enqueue(grenade);
	}
	private void GenerateGrenade()
	{
		GameObject grenade = (GameObject)Instantiate(grenadeMold, grenadeMold.transform.position, grenadeMold.transform.rotation);
		grenade.transform.parent = this.transform;
		grenade.GetComponent<Grenade>().Init(player);
		Enqueue(grenade);
	}
	public void DestroyAll()
	{
		// Count is read once because each Dequeue shrinks the queue; grenades that are handed out
		// and not returned are not destroyed here.
		int count = grenades.Count;
		for (int i = 0; i < count; i++)
		{
			Destroy(grenades.Dequeue());
		}
	}
	private void OnTakingGrenade()
	{
		// Needs a prior Dequeue, which is what sets currentGrenade.
		currentGrenade.SendMessage("OnTakingGrenade");
	}
	private void OnThrowingGrenade()
	{
		currentGrenade.SendMessage("OnThrowingGrenade");
	}
	private void OnGrenadePinPull()
	{
		currentGrenade.SendMessage("OnGrenadePinPull");
	}
	private void OnTrailStart()
	{
		currentGrenade.SendMessage("OnTrailStart");
	}
}

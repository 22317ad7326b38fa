/*
 * Saves player info and combat item settings locally on click.
 */
using UnityEngine;

public class PlayerInfoSaver : MonoBehaviour {
		
		void OnClick(){
			Debug.Log ("PlayerInfoSaver: on click");
			Player.SavePlayerInfo();
			DataCombatItems.current.SaveSettings();
		}
}

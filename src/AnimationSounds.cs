/*
 * Plays one-shot sound effects through the AudioManager singleton, each method passing one fixed
 * clip name; the private handlers take no arguments, so Unity can call them by name, for example
 * from animation events.
 */
using UnityEngine;

public class AnimationSounds : MonoBehaviour
{
	private NVCharacterBehaviour m_cbCharBehaviour;
	// Use this for initialization
	void Start () 
	{
		m_cbCharBehaviour = GetComponent<NVCharacterBehaviour>();
	}
	
	public void PlaySccsOrFailSound(bool sccs)
	{
		// True picks the success clip, false the failure clip.
		string sound = sccs ? "succes" : "fail";
		AudioManager.GetInstance().PlayAudioFX(sound);
	}
	
	private void FallingKnees()
	{
		AudioManager.GetInstance().PlayAudioFX("woodhit");
	}
	
	private void FallingBody()
	{
		AudioManager.GetInstance().PlayAudioFX("woodhit");
	}
	
	private void OnWeaponSwing()
	{
		AudioManager.GetInstance().PlayAudioFX("fistswing");
	}

	private void OnStep()
	{
		AudioManager.GetInstance().PlayAudioFX("step01");
	}

	private void OnStepTwo()
	{
		AudioManager.GetInstance().PlayAudioFX("step02");
	}

	private void OnDeath()
	{
		Debug.Log("scream");
		AudioManager.GetInstance().PlayAudioFX("enemy_scream");
	}
}

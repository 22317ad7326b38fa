/*
 * Keeps two sliders in step with the saved effect and music volumes. Start loads the stored
 * values, and PlayAudio or DragAudio write each change back to GameSettingsManager; music changes
 * also go straight to the AudioManager. Loading scene 1 switches audio to the menu group and main
 * menu song.
 */
using UnityEngine;

public class OptionsMenu : MonoBehaviour {

	public UISlider sliderFx;
	public UISlider sliderMusic;

	private bool pressed = false;
	private float initialSliderValue = 0;

	// Use this for initialization
	void Start () 
	{
		sliderFx.value = GameSettingsManager.fxVolume;
		sliderMusic.value = GameSettingsManager.ambientVolume;
	}
	
	private void OnLevelWasLoaded (int level)
	{
		if(level == 1)
		{
			AudioManager.GetInstance().currentGroup = "menu";
			AudioManager.GetInstance().SelectGroupAndLoad();
			AudioManager.GetInstance().ChangeBackgroundSong("mainmenu");
		}
	}

	void OnMusicSliderChange()
	{
		if (AudioManager.GetInstance() != null)
		{
			GameSettingsManager.ambientVolume = sliderMusic.value;
			AudioManager.GetInstance().UpdateBackgroundVolume(GameSettingsManager.ambientVolume);
		}
	}


	void OnSoundFXSliderChange()
	{
		if (AudioManager.GetInstance() != null)
		{
			GameSettingsManager.fxVolume = sliderFx.value;
		}
	}

	public void PlayAudio(string sliderChanged)
	{
		// pressed flips on each call, so calls pair up. The first call stores the slider's
		// starting value, and the second plays "buy" only when the effect slider has moved more
		// than 0.01, for example from 0.50 to 0.70.
		pressed = !pressed;

		if(!pressed)
		{
			if(sliderChanged.Equals("SoundFX"))
			{
				if(Mathf.Abs(sliderFx.value - initialSliderValue) > .01f)
				{
					AudioManager.GetInstance().PlayAudioFX("buy");
				}
			} 
		}
		else
		{
			initialSliderValue = sliderChanged.Equals("SoundFX") ? sliderFx.value : sliderMusic.value;
		}


		if(sliderChanged.Equals("SoundFX"))
		{
			OnSoundFXSliderChange();
		}
		else
		{
			OnMusicSliderChange();
		}
	}

	public void DragAudio(string sliderChanged)
	{
		if(sliderChanged.Equals("SoundFX"))
		{
			OnSoundFXSliderChange();
		}
		else
		{
			OnMusicSliderChange();
		}
	}

	void OnDestroy()
	{
		AudioManager.GetInstance().StopBackgroundSong (true);
	}
}

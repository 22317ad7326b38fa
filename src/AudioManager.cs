using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.IO;


//It is mandatory to use an audiolistener, since it is the one that "listens" the sounds.
[RequireComponent(typeof(AudioListener))]
public class AudioManager : MonoBehaviour 
{
	/// <summary>
	/// Single instance, created lazily by GetInstance from the "SoundManager" prefab.
	/// </summary>
	static AudioManager instance;
	
	//The music swap time (the time that will take to go from on track to another).
	public float audioSwapTime;
	public float audioRecoverTime;

	public bool bHasSharedGroup = false;
	public string sharedGroupId;
	
	//Use this variable to know which group has been loaded (or will be loaded)
	public string currentGroup = "menu";
	
	//The current active audio source (the one that is playing).
	AudioSource currentMusicAudio;
	
	//The audio source that will be playing when the current AS fades out.
	AudioSource nextMusicAudio;
	
	List<AudioSource> aliveAmbients;

	string currentBackgroundId = "";
	
	//Flag to know if the game is paused.
	private bool bIsPaused;
	
	//Flag to know if we are fading from one source to another
	private bool bSwappingAmbients;

	private bool bNeedToRecover;

	//Flag to know if the saved real volumes are still waiting to be recovered.
	private bool bVolumesLowered;
	
	//Time counters.
	private float elapsedTime,
				  recoverElapsedTime;
	//Target volumes.
	private float nextAudioVolumeTarget, currentAudioVolumeSource;
	/// <summary>
	/// Index 0 holds the background music; index i + 1 holds aliveAmbients[i]. Both arrays are
	/// rebuilt by LowerVolumes.
	/// </summary>
	private float[] loweredVolumes, realVolumes;
	
	//We need a dictionary for each one of the audio type (FX, Ambient or Music).
	Dictionary<string, PlayerAudioData> fxAudios, ambientAudios, songAudios;
	
	//The Audio list.
	TextAsset audioList;

    // Dictionary for the creation of the audio groups which contains all the audios of a level.
    Dictionary<string, AudioGroup> groupsDictionary;

    AudioGroup currentAG;



	#region Accesors
	/// <summary>
	/// Instantiates the Resources prefab "SoundManager" on first use; the prefab must carry an
	/// AudioManager component.
	/// </summary>
	public static AudioManager GetInstance()
	{
		if(instance==null)
		{
			GameObject go = Instantiate(Resources.Load("SoundManager")) as GameObject;
			instance = go.GetComponent<AudioManager>();
		}
		return instance;
	}
	#endregion
	
	#region Unity methods
	void Awake () 
	{
		// Every Awake resets the audio flags and volumes to on and 1, which overwrites any earlier
		// settings.
		GameSettingsManager.IsAudio = true;
		GameSettingsManager.IsAudioFX = true;
		GameSettingsManager.ambientVolume = 1f;
		GameSettingsManager.fxVolume = 1f;

		groupsDictionary = new Dictionary<string, AudioGroup>();
		//Create the 3 dictionaries that will hold the audios of each type and store them.
		fxAudios = new Dictionary<string, PlayerAudioData>();
		ambientAudios = new Dictionary<string, PlayerAudioData>();
		songAudios = new Dictionary<string, PlayerAudioData>();
		 
		audioList = Resources.Load("Audio/AudioList") as TextAsset;
		
		// AudioList layout: int32 group count, then for each group a name string followed by three
		// sections (fx, ambient, song). Each section is an int32 count followed by entries of id
		// string, clip name string, loop bool, volume float, pitch float and lower-others bool.
		// Reading in any other order misaligns every later field.
		Stream stream = new MemoryStream(audioList.bytes);
		BinaryReader reader = new BinaryReader(stream);

        // First we have to know the different number of groups

        // first we read the number of groups
        int nGroups = reader.ReadInt32();
        // and create an array of AudioGroups
        AudioGroup[] audioGroups = new AudioGroup[nGroups];

        // for each group
        for (int j = 0; j < nGroups; j++)
        {
            // we read the name of the group
            string groupName = reader.ReadString();

            // and the different numbers of audios for each type: fx, ambient and song
            
            // 1. fx
            int nFxAudios = reader.ReadInt32();
            // AudioGroup is a struct here (indexed without being created), so its fields are
            // written into the array element directly.
            audioGroups[j].fxAudioArray = new AudioData[nFxAudios];

            // now we read the name each audio that will compound the audio group of fx
            for (int i = 0; i < nFxAudios; i++)
            {
                audioGroups[j].fxAudioArray[i].audioId = reader.ReadString();
                audioGroups[j].fxAudioArray[i].clipName = reader.ReadString();
                audioGroups[j].fxAudioArray[i].isLoop = reader.ReadBoolean();
                audioGroups[j].fxAudioArray[i].volume = reader.ReadSingle();
                audioGroups[j].fxAudioArray[i].pitch = reader.ReadSingle();
                audioGroups[j].fxAudioArray[i].lowerOtherSoundsVolume = reader.ReadBoolean();
            }

            // 2. ambient audios
            int nAmbientAudios = reader.ReadInt32();
            audioGroups[j].ambientAudioArray = new AudioData[nAmbientAudios];

            // now we read the name each audio that will compound the audio group of ambient
            for (int i = 0; i < nAmbientAudios; i++)
            {
                audioGroups[j].ambientAudioArray[i].audioId = reader.ReadString();
                audioGroups[j].ambientAudioArray[i].clipName = reader.ReadString();
                audioGroups[j].ambientAudioArray[i].isLoop = reader.ReadBoolean();
                audioGroups[j].ambientAudioArray[i].volume = reader.ReadSingle();
                audioGroups[j].ambientAudioArray[i].pitch = reader.ReadSingle();
                audioGroups[j].ambientAudioArray[i].lowerOtherSoundsVolume = reader.ReadBoolean();
            }

            // 3. songs
            int nSongs = reader.ReadInt32();
            audioGroups[j].songAudioArray = new AudioData[nSongs];

            // now we read the name each audio that will compound the audio group of songs
            for (int i = 0; i < nSongs; i++)
            {
                audioGroups[j].songAudioArray[i].audioId = reader.ReadString();
                audioGroups[j].songAudioArray[i].clipName = reader.ReadString();
                audioGroups[j].songAudioArray[i].isLoop = reader.ReadBoolean();
                audioGroups[j].songAudioArray[i].volume = reader.ReadSingle();
                audioGroups[j].songAudioArray[i].pitch = reader.ReadSingle();
                audioGroups[j].songAudioArray[i].lowerOtherSoundsVolume = reader.ReadBoolean();
            }

            // we add the audio group to the dictionary for future queries of the load manager
            groupsDictionary.Add(groupName, audioGroups[j]);
        }
        // The whole list is parsed once at startup; later group changes only pick an entry from
        // groupsDictionary.
        reader.Close();
		stream.Close();

		//Initialize the array that will hold the Ambinet Audios.
		aliveAmbients = new List<AudioSource>();

		//Reset the time counter.
		elapsedTime = 0;

		AudioListener.volume = 1;
		
		//Make the SoundManager go between scenes.
        DontDestroyOnLoad(gameObject);
    }
	
	public bool IsCurrentAduio()
	{
		if(currentMusicAudio != null)
			return true;
		else
			return false;
	}

	/// <summary>
	/// Each level load clears the cached clips and switches to the group named by currentGroup, so
	/// set currentGroup before loading the scene.
	/// </summary>
	public void OnLevelWasLoaded()
	{
		SelectGroupAndLoad();	
	}
	
	/// <summary>
	/// Runs the music crossfade and the recovery of lowered volumes. Nothing runs while no
	/// background music exists.
	/// </summary>
	void Update () 
	{
		//If the current audio is null, skip the update method.
		if(currentMusicAudio == null)
			return;
		
		//The next two IFs are for lowering and recoveing the sounds volumes after playing FX with the "lowerOtherSoundsVolume" variable set to true.
		if(bSwappingAmbients)
		{
			//Keep adding time to the time counter, until we reach the maximum time that should take to fade out.
			elapsedTime += Time.deltaTime;
			
			//Lerp between the current audio volume and 0.
			currentMusicAudio.volume = Mathf.Lerp(currentAudioVolumeSource, 0.0f, elapsedTime / audioSwapTime);
			
			//Lerp between 0 and the next audio volume, at the same speed that the current audio is decreasing.
			nextMusicAudio.volume = Mathf.Lerp(0.0f, nextAudioVolumeTarget, elapsedTime / audioSwapTime);
			
			//If the time counter has passes the maximum time to fade out.
			if(elapsedTime >= audioSwapTime)
			{
				//We are not swapping audios already.
				bSwappingAmbients= false;
				
				//Destroy the current audio.
				Destroy(currentMusicAudio.gameObject);
				
				//Replace it with the next one and reset the value to NULL.
				currentMusicAudio = nextMusicAudio;
				// nextMusicAudio is cleared so the next ChangeBackgroundSong starts a new
				// crossfade instead of reusing the old source.
				nextMusicAudio = null;
				
				//Set to 0 the time counter.
				elapsedTime = 0.0f;
			}
		}
		
		//The next lines uses lerp on the volume of the loop sounds in order to get an smooth transition once the one-shot FX ends its lower down effect.
		if(bNeedToRecover && bVolumesLowered)
		{
			//Keep adding time to the time counter, until we reach the maximum time that should take to recover from the lowering effect.
			recoverElapsedTime += Time.deltaTime;
			
			//Lerp between the lowered volume to the real volume.
			currentMusicAudio.volume = Mathf.Lerp(loweredVolumes[0], realVolumes[0], recoverElapsedTime / audioRecoverTime);
			
			//Do the same with the sounds on the ambients array.
			for(int i = 0; i < aliveAmbients.Count; i++)
			{	
				//For some reason, when deleting some audios from that array, some NULL values are also stored. This if avoid these null values.
				if(aliveAmbients[i] != null && i + 1 < realVolumes.Length)
					aliveAmbients[i].volume = Mathf.Lerp(loweredVolumes[i + 1], realVolumes[i + 1], recoverElapsedTime / audioRecoverTime);
			}
			
			//If the time counter has passes the maximum time to recover from the lowering sound.
			if(recoverElapsedTime >= audioRecoverTime)
			{
				// After recovery each volume sits at its saved real value, e.g. 0.8 lowered to 0.4
				// by 0.5 returns to 0.8.
				bNeedToRecover = false;
				bVolumesLowered = false;
				recoverElapsedTime = 0.0f;
			}
		}
	}
	#endregion

    #region generic Audio-control methods

    /// <summary>
    /// Shared play path for FX and ambient clips. lowerValue is the factor other sounds are scaled
    /// by while a ducking one-shot plays.
    /// </summary>
    AudioSource PlayAudioClip(PlayerAudioData audioAux, Vector3 position, bool bIsAmbient, float initialTime, float delay, float lowerValue)
    {
        // 4. Create an empty GameObject and set the AudioClip + loop variable to it. We also set the volume to the current volume (for the actual category)
        //    and the pitch.
        GameObject go = new GameObject(audioAux.isLoop ? "Loop shot audio" : "One shot audio");
        go.transform.position = position;

        AudioSource audioSourceNew = go.AddComponent<AudioSource>();
        audioSourceNew.clip = audioAux.clip;
        // Ambient clips scale by ambientVolume and FX by fxVolume. For example, a clip volume of
        // 0.6 with a category volume of 0.5 gives 0.3.
        audioSourceNew.volume = bIsAmbient ? audioAux.volume * GameSettingsManager.ambientVolume : audioAux.volume * GameSettingsManager.fxVolume;
        audioSourceNew.pitch = audioAux.pitch;
        audioSourceNew.loop = audioAux.isLoop;
        audioSourceNew.time = initialTime;

        //5. We tell the source to Play the audio with the correspondign delay
        audioSourceNew.PlayDelayed(delay);


        // Once we have played the audio we have to check if it has a volume decrease for the other clips and whether it is a one-shot or a loop and act in 
        // consequence. 
        // In the case of one-shot:
        if (!audioAux.isLoop)
        {
            // If the audio has a volume decrease we have to call the StartRecovery coroutine of the manager.
            if (audioAux.lowerOtherSoundsVolume)
            {
                //Restore the volume of the other audios using a coroutine, since we need to wait until this sound stops playing
                StartCoroutine(StartRecovery(audioAux.clip.length));

                //To avoid a sound been shadowed by the enemies dying we lower the ambient and background music volumes...
                //... individually so the new sound is reproduced perfectly (this sound requires recover time)
                LowerVolumes(lowerValue);
            }
            //Finally we just need to destroy the object because its a one shot clip.
            Destroy(go, audioAux.clip.length + delay - initialTime);
        }
        else
        {
            // In the case of loop, we have to add it to the aliveAmbients in order to not be destroyed.
            if (bIsAmbient)
                aliveAmbients.Add(audioSourceNew);
        }
        // Looping FX clips are not tracked or destroyed here; the caller owns their GameObject.
        return audioSourceNew;
    }


    // this method is just thought to play sounds without a GameObject assigned to the audio.
    AudioSource JustLoadAudioClip(PlayerAudioData audioAux, Vector3 position, bool bIsAmbient, float initialTime, float delay, float lowerValue)
    {
        // 4. Create an empty GameObject and set the AudioClip + loop variable to it. We also set the volume to the current volume (for the actual category)
        //    and the pitch.
        GameObject go = new GameObject(audioAux.isLoop ? "Loop shot audio" : "One shot audio");
        go.transform.position = position;

        AudioSource audioSourceNew = go.AddComponent<AudioSource>();
        audioSourceNew.clip = audioAux.clip;
        audioSourceNew.volume = bIsAmbient ? audioAux.volume * GameSettingsManager.ambientVolume : audioAux.volume * GameSettingsManager.fxVolume;
        audioSourceNew.pitch = audioAux.pitch;
        audioSourceNew.loop = audioAux.isLoop;
        audioSourceNew.time = initialTime;

        //5. We don't tell the source to Play the audio... so just return the AudioSource
        return audioSourceNew;
    }
    #endregion

    #region Play Audios
    #region FX
    // this method is just thought to play sounds without a GameObject assigned to the audio.
    public GameObject JustLoadAudioFX(string audioId, Vector3 position, float initialTime, float delay, float otherSoundsVolume)
    {
        // If the audio is disabled or the volume is 0 we just do not play the sound
        if (!GameSettingsManager.IsAudioFX || GameSettingsManager.fxVolume <= 0 )
            return null;
        // if it is not possible to find the audio we just do not play the sound
        if (!LoadFXAudio(audioId))
        {
            Debug.Log("The audio " + audioId + " does not exists");
            return null;
        }

        PlayerAudioData audioAux;

        // 3. Get the AudioData from the dictionary.
        audioAux = fxAudios[audioId];

        // we call the generic method to play the audio
        return JustLoadAudioClip(audioAux, position, false, initialTime, delay, otherSoundsVolume).gameObject;
    }
    /// <summary>
    /// Uses the origin, no offset, no delay and a 0.5 ducking factor.
    /// </summary>
    public GameObject JustLoadAudioFX(string audioId)
    {
        return JustLoadAudioFX(audioId, Vector3.zero, 0.0f, 0.0f, 0.5f);
    }
    // This method will do all the needed operations in order to play a FX sound.
    public GameObject PlayAudioFX(string audioId, Vector3 position, float initialTime, float delay, float otherSoundsVolume)
	{
        // If the audio is disabled or the volume is 0 we just do not play the sound
        if (!GameSettingsManager.IsAudioFX || GameSettingsManager.fxVolume <= 0)
            return null;
        // if it is not possible to find the audio we just do not play the sound
        if (!LoadFXAudio(audioId))
        {
            return null;
        }

        PlayerAudioData audioAux;

		// 3. Get the AudioData from the dictionary.
		audioAux = fxAudios[audioId];

        // we call the generic method to play the audio
        return PlayAudioClip(audioAux, position, false, initialTime, delay, otherSoundsVolume).gameObject;
    }
	// This method will do all the needed operations in order to play a FX sound.
	public GameObject PlayAudioFX(string audioId, Vector3 position, float initialTime, float delay)
	{
        // calls the principal method with a predefined lower value for the volume of the other sounds
		return PlayAudioFX(audioId, position, initialTime, delay, 0.5f);
	}
	/// <summary>
	/// The short overloads fill in the origin, zero offset and delay, and a 0.5 ducking factor.
	/// </summary>
	public GameObject PlayAudioFX(string audioId, Vector3 position)
	{
        // calls the principal method with a predefined lower value for the volume of the other sounds
		return PlayAudioFX(audioId, position, 0.0f, 0.0f, 0.5f);
	}
	public GameObject PlayAudioFX(string audioId)
	{
        // calls the principal method with a predefined lower value for the volume of the other sounds
		return PlayAudioFX(audioId, Vector3.zero, 0.0f, 0.0f, 0.5f);
	}
	public GameObject PlayAudioFX(string audioId, float initialTime)
	{
        // calls the principal method with a predefined lower value for the volume of the other sounds
		return PlayAudioFX(audioId, Vector3.zero, initialTime, 0.0f, 0.5f);
	}
	public GameObject PlayAudioFX(string audioId, Vector3 position, float initialTime)
	{
        // calls the principal method with a predefined lower value for the volume of the other sounds
		return PlayAudioFX(audioId, position, initialTime, 0.0f, 0.5f);
	}
    #endregion

    #region Ambient
    // This method will do all the needed operations in order to play an ambient sound.
    public GameObject PlayAmbientAudio(string audioId, Vector3 position, float initialTime, float delay, float otherSoundsVolume)
    {
        // If the audio is disabled or the volume is 0 we just do not play the sound
        if (!GameSettingsManager.IsAudio || GameSettingsManager.ambientVolume <= 0)
            return null;
        // if it is not possible to find the audio we just do not play the sound
        if (!LoadAmbientAudio(audioId))
        {
            Debug.Log("The audio " + audioId + " does not exists");
            return null;
        }
        PlayerAudioData audioAux;

        // 1. Get the AudioData from the dictionary.
        audioAux = ambientAudios[audioId];

        // we call the generic method to play the audio
        return PlayAudioClip(audioAux, position, true, initialTime, delay, otherSoundsVolume).gameObject;
    }
    // This method will do all the needed operations in order to play an ambient sound.
    public GameObject PlayAmbientAudio(string audioId, Vector3 position, float initialTime, float delay)
    {
        // calls the principal method with a predefined lower value for the volume of the other sounds
        return PlayAmbientAudio(audioId, position, initialTime, delay, 0.5f);
    }
    /// <summary>
    /// The short overloads fill in the origin, zero offset and delay, and a 0.5 ducking factor.
    /// </summary>
    public GameObject PlayAmbientAudio(string audioId, Vector3 position)
    {
        // calls the principal method with a predefined lower value for the volume of the other sounds
        return PlayAmbientAudio(audioId, position, 0.0f, 0.0f, 0.5f);
    }
    public GameObject PlayAmbientAudio(string audioId)
    {
        // calls the principal method with a predefined lower value for the volume of the other sounds
        return PlayAmbientAudio(audioId, Vector3.zero, 0.0f, 0.0f, 0.5f);
    }
    public GameObject PlayAmbientAudio(string audioId, float initialTime)
    {
        // calls the principal method with a predefined lower value for the volume of the other sounds
        return PlayAmbientAudio(audioId, Vector3.zero, initialTime, 0.0f, 0.5f);
    }
    public GameObject PlayAmbientAudio(string audioId, Vector3 position, float initialTime)
    {
        // calls the principal method with a predefined lower value for the volume of the other sounds
        return PlayAmbientAudio(audioId, position, initialTime, 0.0f, 0.5f);
    }
    #endregion

    #region Song
    // This method will do all the needed operations in order to play a Background song.
    // It will fade out the current BG song and fade in the new one.
    public void ChangeBackgroundSong(string audioId, float initialTime)
    {
        // If the audio is disabled or the volume is 0 we just do not play the sound
        if (!GameSettingsManager.IsAudio || GameSettingsManager.ambientVolume <= 0 )
            return;
        // if the same sound is already playing we do not stop and play again
        if (audioId.CompareTo(currentBackgroundId) == 0)
            return;
        // if it is not possible to find the audio we just do not play the sound
        if (!LoadSongAudio(audioId))
        {
            Debug.Log("The audio " + audioId + " does not exists");
            return;
        }

		// The current music is destroyed at once, so currentMusicAudio is destroyed before the
		// check below and the crossfade branch only runs while a destroyed source still compares
		// as not null.
		StopBackgroundSong (true);

        PlayerAudioData audioAux;

        // 1. Get the AudioData from the dictionary.
        audioAux = songAudios[audioId];

        //2. We need to know if this song is already playing to avoid playing at the same time
        currentBackgroundId = audioId;

        //3. Create an empty GameObject and set the AudioClip + loop variable to it. 
        // In this case we do not need to set the volume of the object since it will be automatcally adjusted
        // Neither the pitch since BG sounds will be normalized 
        //    and the pitch.
        GameObject goNew = new GameObject("Background music");
        // The source sits at the manager's position and survives scene loads, like the manager
        // itself.
        goNew.transform.position = this.gameObject.transform.position;
        DontDestroyOnLoad(goNew);

        if(currentMusicAudio)
        {
            // in this case we want to fade out the actual BG song and fade in the new one.
            nextMusicAudio = goNew.AddComponent<AudioSource>();
            nextMusicAudio.clip = audioAux.clip;
            nextMusicAudio.volume = 0.0f;
            nextMusicAudio.pitch = audioAux.pitch;
            nextMusicAudio.loop = true;
            nextMusicAudio.time = initialTime;

            // we start to play it
            nextMusicAudio.Play();

            // With this flag checked, the Update method will perform the volume lerp on the two audios.
            bSwappingAmbients = true;

            // Assign the current volume to the source variable and the target volume for the next audio to our global variables.
            nextAudioVolumeTarget = audioAux.volume * GameSettingsManager.ambientVolume;
            // The crossfade starts from the outgoing source's actual volume, which may currently
            // be lowered by ducking.
            currentAudioVolumeSource = currentMusicAudio.volume;
        }
        else
        {
            // In this case, just set the volume and play.
            currentMusicAudio = goNew.AddComponent<AudioSource>();
            currentMusicAudio.clip = audioAux.clip;
            currentMusicAudio.volume = audioAux.volume * GameSettingsManager.ambientVolume;
            currentMusicAudio.pitch = audioAux.pitch;
            currentMusicAudio.loop = true;
            currentMusicAudio.time = initialTime; 

            //4. Tell the source to Play the audio
            currentMusicAudio.Play();
        }
    }

    /// <summary>
    /// Starts the song from its beginning.
    /// </summary>
    public void ChangeBackgroundSong(string audioId)
    {
        ChangeBackgroundSong(audioId, 0.0f);
    }

    /// <summary>
    /// Only immediate stopping is handled; with false, nothing happens.
    /// </summary>
    public void StopBackgroundSong(bool bInmediately)
    {
        if (bInmediately && currentMusicAudio)
        {
            currentMusicAudio.Stop();
            // currentBackgroundId is cleared so the same song can be started again.
            DestroyImmediate(currentMusicAudio.gameObject);
            currentBackgroundId = "";
            return;
        }
    }
    #endregion
    #endregion

    #region Audio Listener
    //Stop the AudioListener (mute all the sounds)
    public void PauseAudioListener()
    {
        AudioListener.pause = true;
        bIsPaused = true;
    }
    
    //Start the AudioListener (enable all the sounds)
    public void UnpauseAudioListener()
    {
        AudioListener.pause = false;
        bIsPaused = false;
    }
    #endregion

    #region Recovering from Volume lowering Corroutine
    //This coroutine start the recovery effect once the FX has end":
    //1. It wait until the actual FX has finished.
    //2. It triggers the recovery from lowering effect by setting the bNeedToRecover to true.
    public IEnumerator StartRecovery(float fxTime)
    {
        //1. It wait until the actual FX has finished.
        yield return new WaitForSeconds(fxTime);

        //2. It triggers the recovery from lowering effect by setting the bNeedToRecover to true.
        bNeedToRecover = true;
    }
    #endregion

    #region Load From Dictionary Methods
	/// <summary>
	/// Loads a clip into the fx cache on first request and returns false if the current group has
	/// no such id. SelectGroupAndLoad must have set currentAG first.
	/// </summary>
	bool LoadFXAudio(string _audioID)
	{
        // If the dictionary is not empty and contains the audio we get out without loading
		if(fxAudios.Count > 0)
			if(fxAudios.ContainsKey(_audioID))
				return true;
        // we get the index in the dictionary of our audio clip
		int index = -1;
        // if we didn't find it we return
        for ( int i = 0; i < currentAG.fxAudioArray.Length; i++)                
        {
            if (currentAG.fxAudioArray[i].audioId == _audioID)
            {
                index = i;
                break;
            }
        }
		if(index == -1)
			return false; 
        // but if we did, we load the clip and add the needed variables
        PlayerAudioData p;
        // 2. Create the audio clip and add it to an object.
        p = new PlayerAudioData();
        p.clip = Resources.Load("Audio/" + currentAG.fxAudioArray[index].clipName, typeof(AudioClip)) as AudioClip;
        // 2.1 In this case we already know if this audio will be a loop or a one-shot.
        p.isLoop = currentAG.fxAudioArray[index].isLoop;
        // 2.2 Import the pitch and volume of the sound from the audio list
        p.pitch = currentAG.fxAudioArray[index].pitch;
        p.volume = currentAG.fxAudioArray[index].volume;
        // 2.3 Import the information about if the audio must lower the other sounds
        p.lowerOtherSoundsVolume = currentAG.fxAudioArray[index].lowerOtherSoundsVolume;

		// The clip is cached by id until the next SelectGroupAndLoad clears the dictionaries.
		fxAudios.Add(currentAG.fxAudioArray[index].audioId, p);

		return true;
	}

	/// <summary>
	/// Same lookup and caching as LoadFXAudio, but for the ambient entries of the current group.
	/// </summary>
	bool LoadAmbientAudio(string _audioID)
	{
        // If the dictionary is not empty and contains the audio we get out without loading
        if (ambientAudios.Count > 0)
			if(ambientAudios.ContainsKey(_audioID))
				return true;

        // we get the index in the dictionary of our audio clip
		int index = -1;
        // if we didn't find it we return
        for ( int i = 0; i < currentAG.ambientAudioArray.Length; i++)                
        {
            if (currentAG.ambientAudioArray[i].audioId == _audioID)
            {
                index = i;
                break;
            }
        }
		if(index == -1)
			return false; 
        // but if we did, we load the clip and add the needed variables
        PlayerAudioData p;
        // 2. Create the audio clip and add it to an object.
        p = new PlayerAudioData();
        p.clip = Resources.Load("Audio/" + currentAG.ambientAudioArray[index].clipName, typeof(AudioClip)) as AudioClip;
        // 2.1 In this case we already know if this audio will be a loop or a one-shot.
        p.isLoop = currentAG.ambientAudioArray[index].isLoop;
        // 2.2 Import the pitch and volume of the sound from the audio list
        p.pitch = currentAG.ambientAudioArray[index].pitch;
        p.volume = currentAG.ambientAudioArray[index].volume;
		// 2.3 Import the information about if the audio must lower the other sounds
		p.lowerOtherSoundsVolume = currentAG.ambientAudioArray[index].lowerOtherSoundsVolume;
		
		ambientAudios.Add(currentAG.ambientAudioArray[index].audioId, p);

		return true;
	}

	/// <summary>
	/// Same lookup and caching as LoadFXAudio, but for the song entries of the current group.
	/// </summary>
	bool LoadSongAudio(string _audioID)
	{
        // If the dictionary is not empty and contains the audio we get out without loading
        if (songAudios.Count > 0)
			if(songAudios.ContainsKey(_audioID))
				return true;
        // we get the index in the dictionary of our audio clip
		int index = -1;
        // if we didn't find it we return
        for ( int i = 0; i < currentAG.songAudioArray.Length; i++)                
        {
            if (currentAG.songAudioArray[i].audioId == _audioID)
            {
                index = i;
                break;
            }
        }
		if(index == -1)
			return false; 
        // but if we did, we load the clip and add the needed variables
        PlayerAudioData p;
        // 2. Create the audio clip and add it to an object.
        p = new PlayerAudioData();
        p.clip = Resources.Load("Audio/" + currentAG.songAudioArray[index].clipName, typeof(AudioClip)) as AudioClip;
        // 2.1 In this case we already know if this audio will be a loop or a one-shot.
        p.isLoop = currentAG.songAudioArray[index].isLoop;
        // 2.2 Import the pitch and volume of the sound from the audio list
        p.pitch = currentAG.songAudioArray[index].pitch;
        p.volume = currentAG.songAudioArray[index].volume;
		// 2.3 Import the information about if the audio must lower the other sounds
		p.lowerOtherSoundsVolume = currentAG.songAudioArray[index].lowerOtherSoundsVolume;
		
		songAudios.Add(currentAG.songAudioArray[index].audioId, p);

		return true;
	}
	#endregion

	#region Local Auxiliar Metods for Lowering the Background/Ambient audios volume
	// This method reduce the background and ambient sounds by the passed percentage (0->1) of the maximum
	private void LowerVolumes(float targetVolume)
	{
		//Without background music the volumes cannot be recovered in Update, so nothing is lowered.
		if(currentMusicAudio == null)
			return;

		//Keep the real volumes saved by an earlier lowering that has not been recovered yet.
		float[] savedVolumes = bVolumesLowered ? realVolumes : null;
		bVolumesLowered = true;
		bNeedToRecover = false;
		recoverElapsedTime = 0.0f;

		//Save the current volume and the new volume (lowered).
		realVolumes = new float[aliveAmbients.Count + 1];
		// Sized from the current ambient count so indices line up with the recovery loop in
		// Update.
		loweredVolumes = new float[aliveAmbients.Count + 1];

		//Saved the current volume.
		realVolumes[0] = savedVolumes != null ? savedVolumes[0] : currentMusicAudio.volume;
		
		//Set the new one (lowered).
		loweredVolumes[0] = realVolumes[0] * targetVolume;
		currentMusicAudio.volume = loweredVolumes[0];
		
		//Do the same with all the AmbientSources that are alive.
		for(int i = 0; i < aliveAmbients.Count; i++)
		{
			if(aliveAmbients[i] == null)
				continue;

			//Actual value.
			realVolumes[i+1] = (savedVolumes != null && i + 1 < savedVolumes.Length) ? savedVolumes[i+1] : aliveAmbients[i].volume;
			
			//Lowered value.
			loweredVolumes[i+1] = realVolumes[i+1] * targetVolume;
			
			//Set the ambient the lowered volume.
			aliveAmbients[i].volume = loweredVolumes[i+1];
		}
	}
    // update the volume of the background
	public void UpdateBackgroundVolume(float targetVolume)
    {
        // first we check if the bg sound is playing
        if (currentMusicAudio != null)
        {
            //then we change its volume as needed
            currentMusicAudio.volume = targetVolume;
        }
    }
    /// <summary>
    /// Scales the music volume and returns the volume it had before, so the caller can restore it.
    /// It needs background music to exist.
    /// </summary>
    public float ModifyBackgroundVolume(float targetVolumePercentage)
    {
        // we save the current volume
        float initVolume = currentMusicAudio.volume;

        // then updates it with the new value
        currentMusicAudio.volume = currentMusicAudio.volume * targetVolumePercentage;

        return initVolume;
    }
    #endregion

    #region Group Operations
	// this method will load all the things we need from the current AudioGroup
    public void SelectGroupAndLoad()
    {
        //first we clear the dictionaries
        fxAudios.Clear();
        // Cached clips belong to the previous group, so they are dropped before the switch.
        ambientAudios.Clear();
        songAudios.Clear();

        // We clean the unused assets in order to free possible used resources.
        Resources.UnloadUnusedAssets();
		
        // we check in the dictionary which is our current group
        currentAG = groupsDictionary[currentGroup];
	}
	#endregion
}

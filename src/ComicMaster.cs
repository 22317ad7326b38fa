/*
 * Plays a comic page as a sequence of panels. Start shows panel 0 in white, grays the rest and
 * sets up music, unlocking and the page-turn object. Update then advances once the current panel's
 * elapsed time passes its children's completion time. Each advance stops the current panel and
 * plays the next one. After the last panel, SkipComic either leaves for another scene on a
 * chapter's last page, or captures the screen into a texture and loads nextLevelName. The paused
 * and inSkip flags gate automatic advancing, and completePage is kept across loads from a
 * chapter's first page.
 */
using UnityEngine;
using System.Collections;

public class ComicMaster : MonoBehaviour {



    /// <summary>
    /// Pages of the comic in display order; currentPanelId indexes into it, and each entry's childs
    /// are played, stopped and recolored along with it.
    /// </summary>
    public ComicObject[]	panels;
    /// <summary>
    /// On a chapter's first page playback starts at once, completePage is kept across scene loads
    /// and the comic is marked unlocked; otherwise panel 0 starts after one second.
    /// </summary>
    public bool				bIsFirstOfChapter;
    /// <summary>
    /// On the last page, finishing loads a follow-up scene chosen in SkipComic instead of
    /// nextLevelName.
    /// </summary>
    public bool				bIsLastOfChapter;
    /// <summary>
    /// Forces backgroundMusicId to replace a song that is already playing.
    /// </summary>
    public bool             bOverridePreviousSong;

    public string           nextLevelName;
    public string           backgroundMusicId;
    
    public Shader			colorShader;
    public Shader			grayScaleShader;


    public GameObject       completePage;

    //for pngview activation
    public Texture2D        frontPageTexture;
    //for pngview activation
    public Texture2D        retinaTexture;

    public Material         retinaMaterial;


    // Internal data
    public  int             id;        

    /// <summary>
    /// Index of the playing panel; after the final advance it equals panels.Length, which StopPanel
    /// and PlayPanel check for.
    /// </summary>
    private int				currentPanelId;
    private Animator		pageAnimator;
    private int				animationId;

    /// <summary>
    /// Running time of the current panel; currentPanelElapsedTime counts toward it, and while
    /// paused the same counter times the one-second pause.
    /// </summary>
    private float           currentPanelTime;
    private float           currentPanelElapsedTime;

    /// <summary>
    /// Set once the last page has dispatched a scene load, so later SkipComic calls do nothing.
    /// </summary>
    private	bool            bIsOver = false;
    

    private GameObject loading;
    private LoadScene loadScene;

    /// <summary>
    /// When true, Update counts to one second and then clears it instead of advancing panels.
    /// </summary>
    public bool paused = false;
    public bool bRestarting = false;

	string m_scnCityView = "scn_Cityview";

    /// <summary>
    /// Set when Update triggers an automatic advance so it does not fire again every frame;
    /// PlayPanel and the finish paths clear it.
    /// </summary>
    private bool            inSkip;
    private string			viewerScene = "scn_ComicViewer";
    // Use this for initialization
    void Start ()
    {
        //OriginalSounds Override songs
        if (bOverridePreviousSong == true || AudioManager.GetInstance().IsCurrentAduio() == false)
        {
            // An empty id falls back to the laircomic song.
            if (string.IsNullOrEmpty(backgroundMusicId))
            {
                backgroundMusicId = "laircomic";
            }

            AudioManager.GetInstance().ChangeBackgroundSong(backgroundMusicId);
        }

        // Setup the panel index
        currentPanelId = 0;
		// Panel 0 is shown in white and started; every other panel and its non-dialog children
		// stay gray until PlayPanel reaches them.
		for( int i = 0; i < panels.Length; ++i )
		{
			// Setup current panel
			if( i == 0 )
			{
                for (int id = 0; id < panels[i].sprites.Length; ++id)
                {
                    panels[i].sprites[id].color = Color.white;
                }

                //if starting a new episode, start with zero delay
                if (bIsFirstOfChapter)
                {
                    panels[i].Play();
                }
                else
                {
                    StartCoroutine(panels[i].DelayedPlay(1.0f));
                }
                for ( int j = 0; j < panels[i].childs.Length; ++j )
				{
					// Do not change color of dialog cells
					if( panels[i].childs[j].bIsDialog == false )
					{
						for( int id = 0; id < panels[i].childs[j].sprites.Length; ++id )
						{
							panels[i].childs[j].sprites[id].color = Color.white;
						}
					}

                    //if starting a new episode
                    if (bIsFirstOfChapter)
                    {
                        panels[i].childs[j].Play();
                    }
                    else
                    {
                        StartCoroutine(panels[i].childs[j].DelayedPlay(1.0f));
                        // Also pauses Update, which clears paused after one second, so the panel
                        // timer does not run during the delay; this only happens when panel 0 has
                        // at least one child.
                        paused = true;
                    }
                }
				
				// Get and set start and duration time
                currentPanelTime = panels[i].GetChildsCompleteTime();
				currentPanelElapsedTime = 0.0f;
			}
			else
			{
                for (int id = 0; id < panels[i].sprites.Length; ++id)
				{
                    panels[i].sprites[id].color = Color.gray;
                }
                
				for( int j = 0; j < panels[i].childs.Length; ++j )
				{
					// Do not change color of dialog cells
					if( panels[i].childs[j].bIsDialog == false )
					{
						for( int id = 0; id < panels[i].childs[j].sprites.Length; ++id )
						{
							panels[i].childs[j].sprites[id].color = Color.gray;
						}
					}
				}
			}
		}

		if(bIsFirstOfChapter)
		{
			GameObject.DontDestroyOnLoad(completePage);
            //if retina mode, we will attach the @2x version of the paperback side for better quality
            if (Screen.width == 2048)
            {
                GameObject side = completePage.transform.Find("Back").gameObject;
                side.renderer.material = retinaMaterial;
            }
			completePage.SetActive (false);
			
			// A LoadingScreen object found by name is hidden if present.
			loading = GameObject.Find ("LoadingScreen");
			if (loading != null) {
				loading.SetActive(false);
			}

            // Marks comic id as unlocked in PlayerPrefs and in comicUnlock; for example, id 3 sets
            // key unlockedComics3 to 1 and entry "3" to true.
            PlayerPrefs.SetInt("unlockedComics"+id, 1);
            GameSettingsManager.comicUnlock["" + id] = true;
            
        }
        else
        {
            // Later pages use the object named ComicPageTurn and start its page-turn animation at
            // 0.6 speed.
            completePage = GameObject.Find("ComicPageTurn");
            pageAnimator = completePage.GetComponent<Animator>();
            pageAnimator.speed = 0.6f;
            pageAnimator.SetBool("Base Layer.TurningPage_v3", true);
            
        }

        // loadScene stays null unless this is the last page and a LoadScene object exists;
        // SkipComic picks its exit path from that.
        if (bIsLastOfChapter && GameObject.Find("LoadScene") != null)
        {
            loadScene = GameObject.Find("LoadScene").GetComponent<LoadScene>();
        }

        //for paperback animation
        if (completePage)
        {
            // The hash of the same state name used for the bool in Start, compared in FixedUpdate
            // against the animator's current state.
            animationId = Animator.StringToHash("Base Layer.TurningPage_v3");
        }


    }
	
	// Update is called once per frame
	void Update ()
    {
        // Normal mode: once the elapsed time passes the panel time, advance once; inSkip blocks
        // repeat triggers until the next panel starts.
        if (!paused)
        {
            currentPanelElapsedTime += Time.deltaTime;

            if (currentPanelElapsedTime > currentPanelTime && !inSkip)
            {
                inSkip = true;
                SkipToNextPanel();
            }
        }
        else
        {
            // Paused mode: after more than one second, reset the timer and resume, so the paused
            // second does not count toward the panel.
            currentPanelElapsedTime += Time.deltaTime;

            if (currentPanelElapsedTime > 1)
            {
                currentPanelElapsedTime = 0.0f;
                paused = false;
            }
        }
        
	}

    void FixedUpdate()
    {
        //for pageanimator
        if (pageAnimator != null)
        {
            // Once the animator has entered the page-turn state, the bool set in Start is cleared.
            if (pageAnimator.GetCurrentAnimatorStateInfo(0).nameHash == animationId )
            {
                pageAnimator.SetBool(animationId, false);
            }
        }
        
    }

    // Return to previous panel
    public void ReturnOnePanel()
    {
        Debug.Log("restart true");
        // Restarts the current panel, then plays the previous one; from panel 2 it plays panel 1,
        // and from panel 0 it plays panel 0 again. bRestarting is true only while this runs.
        bRestarting = true;
		RestartPanel();
		
		// Update index
		currentPanelId = Mathf.Max( 0, currentPanelId - 1 );
		
		// Start new panel
		PlayPanel();
        Debug.Log("restart false");
        bRestarting = false;

    }

    // Skip to next panel
    public void SkipToNextPanel()
    {
        // The outgoing panel is stopped before the index moves; with 3 panels, advancing from
        // index 2 gives 3, which ends the comic through SkipComic.
        StopPanel();
		
		// Update index
		currentPanelId += 1;
		
		// Next panel available?
		if( currentPanelId < panels.Length )
		{
			// Start new panel
			PlayPanel();
		}
		else
		{
			// Finish comic
			SkipComic();
		}
    }
	
	// Stop current panel
	void StopPanel()
	{
		// Check configured panels
		if( currentPanelId < panels.Length )
		{
			// Stop current panel
			panels[currentPanelId].Stop();

            // Stop childs
			for( int i = 0; i < panels[currentPanelId].childs.Length; ++i )
			{
                panels[currentPanelId].childs[i].Stop();
			}
		}
	}

    // Restart current panel
    void RestartPanel()
    {
        Debug.Log(currentPanelId);
        // Restart current panel
        panels[currentPanelId].Restart();

        // Restart childs
        for (int i = 0; i < panels[currentPanelId].childs.Length; ++i)
        {
            panels[currentPanelId].childs[i].Restart();
        }
    }
	
	// Play current comic panel
	void PlayPanel()
	{
		// Check configured panels
		if( currentPanelId < panels.Length )
		{
			// Start current panel
			panels[currentPanelId].Play();
			// Restores full color to the panel and its non-dialog children, undoing the gray set
			// in Start.
			for( int id = 0; id < panels[currentPanelId].sprites.Length; ++id )
			{
				panels[currentPanelId].sprites[id].color = Color.white;
			}
			
			// Start childs
			for( int i = 0; i < panels[currentPanelId].childs.Length; ++i )
			{
				// Start current panel
				panels[currentPanelId].childs[i].Play();

                // Do not change color of dialog cells
                if (panels[currentPanelId].childs[i].bIsDialog == false)
                {
                    for (int id = 0; id < panels[currentPanelId].childs[i].sprites.Length; ++id)
                    {
                        panels[currentPanelId].childs[i].sprites[id].color = Color.white;
                    }
                }
			}

            // Resets timing for the new panel and allows automatic advancing again.
            currentPanelTime = panels[currentPanelId].GetChildsCompleteTime();
            currentPanelElapsedTime = 0.0f;

            inSkip = false;
		}
	}
	
	// Take screenshot
	public IEnumerator TakePageScreenshot()
	{
		// Waits until the frame is rendered before ReadPixels copies the screen into
		// frontPageTexture, or into retinaTexture at a width of 2048.
		yield return new WaitForEndOfFrame();
		
        if (Screen.width != 2048)
        {
            frontPageTexture.ReadPixels(new Rect(0, 0, Screen.width, Screen.height), 0, 0, false);
            frontPageTexture.Apply();
        }
        else
        {
            retinaTexture.ReadPixels(new Rect(0, 0, Screen.width, Screen.height), 0, 0, false);
            retinaTexture.Apply();
        }
    }
	
	// Finish comic
	public void SkipComic()
	{
		// Last page of a chapter: destroys completePage and leaves. Coming from the viewer always
		// returns to the comic viewer. Otherwise, with a LoadScene the next scene is chosen
		// through it; without one, the credits load if all missions are finished, else the city
		// view.
		if(bIsLastOfChapter && !bIsOver)
		{
			Destroy(completePage);
			if (loadScene != null)
			{
				if (!GameSettingsManager.cameFromViewer) {
					loadScene.ChangeNextScene (true);
				} else {
                      GameSettingsManager.LoadingScene(viewerScene,"menu");
                }
					
			}
			else
			{
				if (!GameSettingsManager.cameFromViewer) {
					GameSettingsManager.MissionStatus missionStatus = new GameSettingsManager.MissionStatus( Mission.MissionCount );
					if ( missionStatus.IsFinished )
					{
						GameSettingsManager.LoadingScene( "scn_Credits", "menu" );
					}
					else
					{
						GameSettingsManager.LoadingScene( m_scnCityView, "city" );
					}
				} else {
                    GameSettingsManager.LoadingScene(viewerScene,"menu");
                }
					
			}
			
			// bIsOver makes both branches skip on later calls.
			bIsOver = true;
			inSkip = false;
		}
		else if(!bIsOver)
		{
			// On other pages NextPanelInTime runs after 0.2 s; Invoke finds it by name, so
			// renaming that method breaks this call.
			Invoke("NextPanelInTime", 0.2f);
		}
	}
	
	void NextPanelInTime()
	{
		Debug.Log ("NextPanelInTime");
		// The screenshot waits for one end of frame and the load waits for two, so the capture
		// happens before completePage is activated.
		StartCoroutine (TakePageScreenshot ());
        StartCoroutine (LoadNextPage ());
		inSkip = false;
	}
	
	public IEnumerator LoadNextPage ()
	{
		yield return new WaitForEndOfFrame();
		yield return new WaitForEndOfFrame();	
		
		// completePage is shown just before the level load; on a chapter's first page it was kept
		// across loads by DontDestroyOnLoad.
		completePage.SetActive (true);
		Application.LoadLevel(nextLevelName);
		
	}
}

/*
 * Plays one timed comic element. On Play it starts HOTween position, scale, rotation and color
 * tweens, each delayed by its own start time, and from then on Update advances a private clock
 * that fires each sound and particle effect once its start time is reached. Child ComicObjects
 * share the parent's ComicMaster, and those marked as dialogs get localized label text, are hidden
 * in Awake and are shown only while the parent plays. Every started tween is kept in activeTweens
 * so that Stop, Restart, Pause and Unpause can act on it, and Stop and Restart empty that list.
 * Awake must run before Play, since Play reads the ComicMaster and the stored initial transform.
 */
#region using

using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Holoville.HOTween;

#endregion

/// <summary>
/// Handles a comic article animation
/// </summary>
public class ComicObject : MonoBehaviour
{
    #region public attributes

    //-----------------------------
    // public attributes
    //-----------------------------
    public bool bIsDialog;
    /// <summary>
    /// Sub-elements of this element. Awake gives each one this object's ComicMaster, and Play, Stop
    /// and Restart show or hide the ones with bIsDialog set. Their own tweens are not started by
    /// this class; GetChildsCompleteTime only reads their timing.
    /// </summary>
    public ComicObject[] childs;
    /// <summary>
    /// UpdateSounds fires each entry once, when elapsedTime reaches its soundInitTime. bIsActive
    /// marks an entry as fired until Restart clears it.
    /// </summary>
    public SoundInfo[] soundEffects;
    /// <summary>
    /// UpdateParticles plays each entry once, when elapsedTime reaches its particleInitTime. Stop
    /// pauses them, and Restart stops them and clears bIsActive.
    /// </summary>
    public ParticleInfo[] particleEffects;
    /// <summary>
    /// Each entry becomes one HOTween tween when Play runs. Its tweenInitTime is the tween delay,
    /// which HOTween counts, not elapsedTime.
    /// </summary>
    public PositionTweenInfo[] positionTweens;
    public ScaleTweenInfo[] scaleTweens;
    public RotationTweenInfo[] rotationTweens;
    public ColorTweenInfo[] colorTweens;

    #endregion

    #region private attributes

    //-----------------------------
    // private attributes
    //-----------------------------
    private ComicMaster daMaster;

    /// <summary>
    /// Read only on children that are dialogs: their Awake-time text is what LanguageManager
    /// returns for the child's GameObject name.
    /// </summary>
    public UILabel label;

    [HideInInspector]
    public UISprite[] sprites;

    /// <summary>
    /// Local transform captured in Awake. Restart restores it, and so do the Play*Tweens methods
    /// when the ComicMaster reports bRestarting.
    /// </summary>
    private Vector3 initialPosition;
    private Vector3 initialScale;
    private Quaternion initialRotation;
    /// <summary>
    /// Set only when the renderer's material has a _Color property; otherwise it keeps the default
    /// Color. PlayColorTweens writes it back only under the same check.
    /// </summary>
    private Color initialColor;

    /// <summary>
    /// Seconds since Play, counted only while not paused; this is the clock for sounds and
    /// particles. Only Restart sets it back to 0.
    /// </summary>
    private float elapsedTime;
    /// <summary>
    /// Starts true so nothing fires before Play; Update advances the clock only while this is
    /// false.
    /// </summary>
    private bool bIsPaused = true;

    /// <summary>
    /// Handles of every tween started by the Play*Tweens methods, so Stop, Restart, Pause and
    /// Unpause can reach them. Stop and Restart clear it, so tweens created before that are no
    /// longer controlled.
    /// </summary>
    private List<Tweener> activeTweens = new List<Tweener>();

    #endregion

    #region constructors

    #endregion

    #region helper methods

    //-------------------------------------
    void Awake()
    {
        // The ComicMaster on the main camera is shared with every child below. Its bRestarting
        // flag later decides whether Play resets the transform first.
        daMaster = Camera.main.GetComponent<ComicMaster>();
        if (daMaster == null) { Debug.LogWarning("MAIN CAMERA IS NULL!"); }

        // Dialog children are given their localized text now and stay hidden until Play shows
        // them.
        for (int i = 0; i < childs.Length; ++i)
        {
            childs[i].daMaster = daMaster;

            if(childs[i].bIsDialog)
            {
                childs[i].label.text = LanguageManager.GetText(childs[i].gameObject.name);
                childs[i].gameObject.SetActive(false);
            }
        }

        sprites = this.gameObject.GetComponents<UISprite>();

        // Captured before any tween runs, so these give the pose that Restart and restarting plays
        // return to.
        initialPosition = this.gameObject.transform.localPosition;
        initialScale = this.gameObject.transform.localScale;
        initialRotation = this.gameObject.transform.localRotation;

        // Reading color from a material whose shader lacks _Color is not supported, so
        // initialColor is captured only when the property exists.
        if ((this.gameObject.renderer != null) && 
            (this.gameObject.renderer.material.HasProperty("_Color")))
        {
            initialColor = this.gameObject.renderer.material.color;
        }
    }

    //-------------------------------------
    void Update()
    {
        // Pausing freezes the clock, so sounds and particles not yet started keep waiting. Effects
        // already playing are not touched here.
        if (!bIsPaused)
        {
            elapsedTime += Time.deltaTime;

            UpdateSounds();
            UpdateParticles();
        }
    }

    //-------------------------------------
    void UpdateSounds()
    {
        for (int i = 0; i < soundEffects.Length; ++i)
        {
            // bIsActive makes each sound a one-shot. With soundInitTime 1.5 and 0.02 s frames, the
            // sound starts on the first frame where elapsedTime reaches 1.5 and is skipped from
            // then on.
            if((elapsedTime >= soundEffects[i].soundInitTime) && !soundEffects[i].bIsActive)
            {
                // Play sound under our GO
                if(soundEffects[i].bIsAmbient)
                {
                    // The GameObject returned by AudioManager is kept so Stop and Restart can stop
                    // this clip.
                    soundEffects[i].audioClipGO = AudioManager.GetInstance().PlayAmbientAudio(soundEffects[i].soundId);
                }
                else
                {
                    soundEffects[i].audioClipGO = AudioManager.GetInstance().PlayAudioFX(soundEffects[i].soundId);
                }
                soundEffects[i].bIsActive = true;
            }
        }
    }

    //-------------------------------------
    void UpdateParticles()
    {
        for (int i = 0; i < particleEffects.Length; ++i)
        {
            // Same one-shot rule as the sounds, keyed on particleInitTime.
            if ((elapsedTime >= particleEffects[i].particleInitTime) &&
                !particleEffects[i].bIsActive)
            {
                particleEffects[i].particleGameObject.particleSystem.Play();
                particleEffects[i].bIsActive = true;
            }
        }
    }

    //----------------------------------
    void PlayPositionTweens()
    {
        // On a restart the object is first put back at its captured position, so To and From
        // tweens start from the same pose as on the first run.
        if(daMaster.bRestarting)
        {
            Debug.Log(this.gameObject.name + "  restart position ");
            this.gameObject.transform.localPosition = new Vector3(initialPosition.x, initialPosition.y, initialPosition.z);
        }

        for (int i = 0; i < positionTweens.Length; ++i)
        {
            TweenParms myHotTween = new TweenParms();
            // Only position tweens pass bIsRelative. The value is the target for To tweens or the
            // starting value for From tweens.
            myHotTween.Prop("position", positionTweens[i].position, positionTweens[i].bIsRelative);
            myHotTween.Ease(positionTweens[i].tweenEaseType);
            // The delay gives each tween its own start time after Play. It runs in parallel with
            // the elapsedTime clock that drives sounds and particles.
            myHotTween.Delay(positionTweens[i].tweenInitTime);

            // HTT_To animates from the current value to the given one. HTT_From jumps to the given
            // value and animates back to the current one.
            if (positionTweens[i].tweenTarget == HotTweenTarget.HTT_To)
            {                
                activeTweens.Add(HOTween.To(this.gameObject.transform, positionTweens[i].tweenDuration, myHotTween));
            }
            else
            {                
                activeTweens.Add(HOTween.From(this.gameObject.transform, positionTweens[i].tweenDuration, myHotTween));
            }

        } // end for

    } // endPlayPosition

    //----------------------------------
    void PlayScaleTweens()
    {
        if (daMaster.bRestarting)
        {
            Debug.Log(this.gameObject.name + "  restart scale ");
            this.gameObject.transform.localScale = new Vector3(initialScale.x, initialScale.y, initialScale.z);
        }

        for (int i = 0; i < scaleTweens.Length; ++i)
        {
            TweenParms myHotTween = new TweenParms();
            myHotTween.Prop("localScale", scaleTweens[i].scale);
            myHotTween.Ease(scaleTweens[i].tweenEaseType);
            myHotTween.Delay(scaleTweens[i].tweenInitTime);

            if (scaleTweens[i].tweenTarget == HotTweenTarget.HTT_To)
            {
                activeTweens.Add(HOTween.To(this.gameObject.transform, scaleTweens[i].tweenDuration, myHotTween));
            }
            else
            {
                activeTweens.Add(HOTween.From(this.gameObject.transform, scaleTweens[i].tweenDuration, myHotTween));
            }

        } // end for

    } // endPlayScale

    //----------------------------------
    void PlayRotationTweens()
    {
        if (daMaster.bRestarting)
        {
            this.gameObject.transform.localRotation = new Quaternion(initialRotation.x, initialRotation.y, initialRotation.z, initialRotation.w);
        }

        for (int i = 0; i < rotationTweens.Length; ++i)
        {
            TweenParms myHotTween = new TweenParms();
            myHotTween.Prop("rotation", rotationTweens[i].rotation);
            myHotTween.Ease(rotationTweens[i].tweenEaseType);
            myHotTween.Delay(rotationTweens[i].tweenInitTime);

            if (rotationTweens[i].tweenTarget == HotTweenTarget.HTT_To)
            {
                activeTweens.Add(HOTween.To(this.gameObject.transform, rotationTweens[i].tweenDuration, myHotTween));
            }
            else
            {
                activeTweens.Add(HOTween.From(this.gameObject.transform, rotationTweens[i].tweenDuration, myHotTween));
            }

        } // end for

    } // endPlayRotation

    //----------------------------------
    void PlayColorTweens()
    {
        // The color is reset only when the material has _Color, the same check used when Awake
        // captured it.
        if (daMaster.bRestarting &&
            (this.gameObject.renderer != null) &&
            (this.gameObject.renderer.material.HasProperty("_Color")))
        {
            this.gameObject.renderer.material.color = initialColor;
        }

        for (int i = 0; i < colorTweens.Length; ++i)
        {
            TweenParms myHotTween = new TweenParms();
            myHotTween.Prop("color", colorTweens[i].color);
            myHotTween.Ease(colorTweens[i].tweenEaseType);
            myHotTween.Delay(colorTweens[i].tweenInitTime);

            if (colorTweens[i].tweenTarget == HotTweenTarget.HTT_To)
            {
                // Color tweens act on the renderer's material, not on the transform.
                activeTweens.Add(HOTween.To(this.gameObject.renderer.material, colorTweens[i].tweenDuration, myHotTween));
            }
            else
            {
                activeTweens.Add(HOTween.From(this.gameObject.renderer.material, colorTweens[i].tweenDuration, myHotTween));
            }

        } // end for

    } // endPlayColor

    #endregion

    #region API

    //---------------------------------
    public void Play()
    {
        // Unpausing the clock first lets Update start firing sounds and particles on the next
        // frame, while the tweens below wait out their own delays.
        bIsPaused = false;
        PlayPositionTweens();
        PlayScaleTweens();
        PlayRotationTweens();
        PlayColorTweens();

        // Only dialog children are shown; this call does not start the children's own tweens.
        for (int i = 0; i < childs.Length; ++i)
        {
            if (childs[i].bIsDialog)
            {
                childs[i].gameObject.SetActive(true);
            }
        }
    }

    //-----------------------------------
    public IEnumerator DelayedPlay(float seconds)
    {
        // Must run through StartCoroutine. Play happens after the given number of seconds of
        // scaled time.
        yield return new WaitForSeconds(seconds);
        Play();
    }

    //---------------------------------
    public void Stop()
    {
        // must kill all active tweens, dont stop
        for (int i = 0; i < activeTweens.Count; ++i)
        {
            // Unfinished tweens are completed, which jumps them to their end values, so the object
            // is left in its final pose rather than mid-animation.
            if (activeTweens[i] != null)
            {
                if (activeTweens[i].isComplete != true)
                {                    
                    activeTweens[i].Complete();
                }
            }
        }        

        for (int i = 0; i < particleEffects.Length; ++i)
        {
            if (particleEffects[i].bIsActive)
            {
                // Particles are paused, not stopped, and keep bIsActive, so a later Play does not
                // start them again.
                particleEffects[i].particleGameObject.particleSystem.Pause();
            }
        }

        for (int i = 0; i < soundEffects.Length; ++i)
        {
            // Ambient sounds keep playing after Stop. Only effect sounds that have started and
            // have a clip object are stopped.
            if((soundEffects[i].bIsActive) &&
               (soundEffects[i].bIsAmbient == false) &&
               (soundEffects[i].audioClipGO != null))
            {
                soundEffects[i].audioClipGO.audio.Stop();
            }
        }

        for (int i = 0; i < childs.Length; ++i)
        {
            if (childs[i].bIsDialog)
            {
                childs[i].gameObject.SetActive(false);
            }
        }

        // The list is emptied after completion, so Pause and Unpause have nothing to act on until
        // the next Play.
        activeTweens.Clear();

        // elapsedTime and the bIsActive flags are kept. A Play after Stop therefore resumes the
        // clock without replaying effects that already fired.
        bIsPaused = true;
    }

    //---------------------------------
	public void Restart()
    {
        // Each tween is rewound to its start and paused, which puts the object at the tween's
        // starting values before the handles are dropped below.
        for (int i = 0; i < activeTweens.Count; ++i)
        {            
            if (activeTweens[i] != null)
            {
	            activeTweens[i].GoTo(0);
                activeTweens[i].Pause();
            }
        }

        for (int i = 0; i < particleEffects.Length; ++i)
        {
            if (particleEffects[i].bIsActive)
            {
                // Particles are fully stopped and their flag cleared, so the next Play can fire
                // them again at their start time.
                particleEffects[i].particleGameObject.particleSystem.Stop();
                particleEffects[i].bIsActive = false;
            }
        }

        for (int i = 0; i < soundEffects.Length; ++i)
        {
            // Unlike Stop, this also stops ambient sounds and rewinds every clip. bIsActive is
            // cleared even for entries that never got a clip object.
            if (soundEffects[i].audioClipGO != null)
            {
                soundEffects[i].audioClipGO.audio.Stop();
                soundEffects[i].audioClipGO.audio.time = 0.0f;
            }
            soundEffects[i].bIsActive = false;
        }

        // Back to 0, so the effect timings start over on the next Play.
        elapsedTime = 0.0f;

        for (int i = 0; i < childs.Length; ++i)
        {
            if (childs[i].bIsDialog)
            {
                childs[i].gameObject.SetActive(false);
            }
        }

        activeTweens.Clear();

        // The captured pose is written back directly. The material color is restored only later,
        // by PlayColorTweens when the ComicMaster is restarting.
        this.gameObject.transform.localPosition = new Vector3(initialPosition.x, initialPosition.y, initialPosition.z);
        this.gameObject.transform.localScale = new Vector3(initialScale.x, initialScale.y, initialScale.z);
        this.gameObject.transform.localRotation = new Quaternion(initialRotation.x, initialRotation.y, initialRotation.z, initialRotation.w);

        bIsPaused = true;
    }

    //---------------------------------
    public void Pause()
    {
        // Completed tweens are skipped; running and still-delayed ones are paused. Particles and
        // sounds already playing are not paused here.
        bIsPaused = true;
        for (int i = 0; i < activeTweens.Count; ++i)
        {
            if (activeTweens[i] != null)
            {
                if (activeTweens[i].isComplete != true)
                {
                    activeTweens[i].Pause();
                }
            }
        }        
    }

    //---------------------------------
    public void Unpause()
    {
        // Only tweens not yet complete are resumed, and Update starts advancing elapsedTime again.
        bIsPaused = false;
        for (int i = 0; i < activeTweens.Count; ++i)
        {
            if (activeTweens[i] != null)
            {
                if (activeTweens[i].isComplete != true)
                {
                    activeTweens[i].Play();
                }
            }
        }        
    }    

    //---------------------------------
    public float GetChildsCompleteTime()
    {
        float childTime = 0.0f;

        // Starts from this object's own end time and keeps the largest child end time. Children's
        // children are not included, because only GetMyTotalAnimTime is called on the children.
        // Example: own 2.0 with children at 3.5 and 1.0 gives 3.5.
        float completeTime = GetMyTotalAnimTime();
        for (int i = 0; i < childs.Length; ++i)
        {
            childTime = childs[i].GetMyTotalAnimTime();

            completeTime = Mathf.Max(childTime, completeTime);
        }

        return completeTime;
    }

    //---------------------------------
    public float GetMyTotalAnimTime()
    {
        float animTime = 0.0f;
        // -1 is returned when there are no tweens at all. Sounds and particles are not counted.
        float maxAnimTime = -1.0f;

        for (int i = 0; i < positionTweens.Length; ++i)
        {
            // A tween's end time is its delay plus its duration. A position tween at 0.5 s lasting
            // 1.0 s ends at 1.5, and a scale tween at 0 lasting 2.0 ends at 2.0, so the result is
            // 2.0.
            animTime = positionTweens[i].tweenDuration + positionTweens[i].tweenInitTime;            
            maxAnimTime = Mathf.Max(animTime, maxAnimTime);
        }

        for (int i = 0; i < scaleTweens.Length; ++i)
        {
            animTime = scaleTweens[i].tweenDuration + scaleTweens[i].tweenInitTime;            
            maxAnimTime = Mathf.Max(animTime, maxAnimTime);
        }

        for (int i = 0; i < rotationTweens.Length; ++i)
        {
            animTime = rotationTweens[i].tweenDuration + rotationTweens[i].tweenInitTime;            
            maxAnimTime = Mathf.Max(animTime, maxAnimTime);
        }

        for (int i = 0; i < colorTweens.Length; ++i)
        {
            animTime = colorTweens[i].tweenDuration + colorTweens[i].tweenInitTime;            
            maxAnimTime = Mathf.Max(animTime, maxAnimTime);
        }

        return maxAnimTime;
    }
    #endregion

    #region special struct

    //-----------------------------------------
    public enum HotTweenTarget
    {
        HTT_To,
        HTT_From
    }

    //-----------------------------------------
    [System.Serializable]
    public class SoundInfo
    {
        public string soundId; // "Audiofx_Crack_001"
        public bool bIsAmbient; // is ambient or fx sound
        public float soundInitTime; // start sound at this time

        /// <summary>
        /// Runtime state hidden in the Inspector: UpdateSounds sets it and Restart clears it.
        /// </summary>
        [HideInInspector]
        public bool bIsActive; // is activated

        /// <summary>
        /// Object returned by AudioManager for the playing clip; Stop and Restart read it.
        /// </summary>
        [HideInInspector]
        public GameObject audioClipGO;
    };

    //-----------------------------------------
    [System.Serializable]
    public class ParticleInfo
    {
        public GameObject particleGameObject; // game object with the particle system
        public float particleInitTime; // start particles at this time
               
        /// <summary>
        /// Runtime state: UpdateParticles sets it and Restart clears it.
        /// </summary>
        [HideInInspector]
        public bool bIsActive; // is activated        
    };

    //-----------------------------------------
    [System.Serializable]
    public class TweenInfo
    {
        public HotTweenTarget tweenTarget; // to or from
        public EaseType tweenEaseType; // ease of animation
        public float tweenInitTime; // start animation at this time
        public float tweenDuration; // duration of animation
        /// <summary>
        /// This class reads it only for position tweens.
        /// </summary>
        public bool bIsRelative;

        [HideInInspector]
        public bool bIsActive; // is active        
    };

    //------------------------------------
    [System.Serializable]
    public class PositionTweenInfo : TweenInfo
    {        
        public Vector3 position; // final point        
    };

    //------------------------------------
    [System.Serializable]
    public class ScaleTweenInfo : TweenInfo
    {        
        public Vector3 scale; // final point        
    };

    //------------------------------------
    [System.Serializable]
    public class RotationTweenInfo : TweenInfo
    {        
        public Vector3 rotation; // final point        
    };

    //------------------------------------
    [System.Serializable]
    public class ColorTweenInfo : TweenInfo
    {        
        public Color color; // final point        
    };

    //------------------------------------
    [System.Serializable]
    public class PathTweenInfo : TweenInfo
    {        
        public Vector3[] path; // path points        
        public PathType pathType; // type of path
    };

    #endregion
}

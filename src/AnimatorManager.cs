/*
 * Drives an Animator through bool parameters whose names double as state paths, such as
 * "nW.Punch". Play lowers a fixed set of action bools, raises the requested one and registers its
 * hash. FixedUpdate lowers that bool once the Animator starts moving into the state of the same
 * name, so each bool acts as a one-shot trigger. Coroutines let callers wait for a state, or for a
 * point in its playback.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;
using System;

public class AnimatorManager : MonoBehaviour
{
    private bool init = false;
    private string _layerName;
    /// <summary>
    /// Maps the hash of a registered name back to that name, so FixedUpdate can turn a state hash
    /// into the bool to lower.
    /// </summary>
    private Dictionary<int, string> _animations;
    private Dictionary<string, int> _animationsHash;
    private int _lastAnimation;
    private int _lastNextAnimation;
    private Animator _animator;
    private Func<IEnumerator> _returnDelegate;
    public string CurrentAnimationName { get; set; }
    public AnimatorStateInfo CurrentInfo;
    public MonoBehaviour CallbackReceptor;
    public string DefaultState;
    private bool _changeState;
    private string _anName = string.Empty;
    /// <summary>
    /// Name of the last bool requested through Play; UseAnimatorPatch and CheckPast lower it, and
    /// the repeat guard in Play compares against it.
    /// </summary>
    public string pastAnimation = string.Empty;
    /// <summary>
    /// Sub-state-machine prefixes, each joined to action suffixes in UseAnimatorPatch, e.g. "SS." +
    /// "Attack" gives "SS.Attack".
    /// </summary>
    private List<string> initLinesAnimator = new List<string>();

    public Dictionary<string, Func<IEnumerator>> _informDelegates;

    /// <summary>
    /// Metodo que incluye a base de IS del estado coincidente
    /// </summary>
    public bool isPlaying(string animationName)
    {
        return _animator.GetCurrentAnimatorStateInfo(0).IsName(animationName);
    }

    void Start()
    {
        // Init calls Start and then sets init, so when Init runs before Unity's own Start, that
        // later call keeps the existing table and Animator.
        if (!this.init)
        {
            this._animations = new Dictionary<int, string>();
            this._animator = this.GetComponent<Animator>();
            this.CurrentAnimationName = this.DefaultState;
        }
        initLinesAnimator.Add("nW.");
        initLinesAnimator.Add("SS.");
        initLinesAnimator.Add("BS.");
        initLinesAnimator.Add("SL.");
        initLinesAnimator.Add("BL.");
        initLinesAnimator.Add("HG.");
    }
    public void Init()
    {
        Start();
		
        this._layerName = "Base";
        init = true; 
    }
    /// <summary>
    /// Metodo que registra cada animación de atack, deffense y evade.
    /// </summary>
    private void RegisterAnimation(string animName)
    {
        // Names without a dot are hashed as paths on the current layer: "Death" becomes
        // "Base.Death", while "nW.Punch" is hashed as given. The first name stored for a hash is
        // kept.
        int aHash = animName.Contains(".") == false ? Animator.StringToHash(this._layerName + "." + animName) : Animator.StringToHash(animName);
        if (this._animations.ContainsKey(aHash) == false)
        {
            this._animations[aHash] = animName;
        }
    }

    private void Init(int layer, string layerName)
    {
    }

    private void RegisterAnimations(List<string> animNames)
    {
        foreach (var animName in animNames)
        {
            this.RegisterAnimation(animName);
        }
    }

    /// <summary>
    /// Lowers pending bools and marks a state change, so FixedUpdate also lowers the bool of the
    /// state being left. It then jumps straight to the entry state named twice, e.g. "SS" plays
    /// "SS.SS".
    /// </summary>
    public void SwitchToStateMachine(string transitionName)
    {
        UseAnimatorPatch();
        CheckCurrent(pastAnimation);
        this._changeState = true;
        _animator.Play(transitionName + "." + transitionName);
    }
    /// <summary>
    /// Metodo global que comprueba si los estados intermedios de los animators
    /// han fallado en su ejecución
    /// </summary>
    public void UseAnimatorPatch()
    {
        if (pastAnimation != string.Empty)
        {
            if (_animator.GetBool(pastAnimation))
                _animator.SetBool(pastAnimation, false);
        }

        foreach (string line in initLinesAnimator)
        {
            // The nW. line has no Attack bool here; its attacks are the numbered Punch and Kick
            // bools lowered by name after the loop.
            if (line != "nW.")
            {
                if (_animator.GetBool(line + "Attack"))
                {
                    _animator.SetBool(line + "Attack", false);
                }
            }

            if (_animator.GetBool(line + "Defense_Sccs"))
            {
                _animator.SetBool(line + "Defense_Sccs", false);
                Debug.Log(this.name + "_UseAnimatorPatch: " + line + "Defense_Sccs");
            }

            if (_animator.GetBool(line + "Evade_Sccs"))
            {
                _animator.SetBool(line + "Evade_Sccs", false);
                Debug.Log(this.name + "_UseAnimatorPatch: " + line + "Evade_Sccs");
            }

            if (_animator.GetBool(line + "Defense_Fail"))
            {
                _animator.SetBool(line + "Defense_Fail", false);
                Debug.Log(this.name + "_UseAnimatorPatch: " + line + "Defense_Fail");
            }

            if (_animator.GetBool(line + "Evade_Fail"))
            {
                _animator.SetBool(line + "Evade_Fail", false);
                Debug.Log(this.name + "_UseAnimatorPatch: " + line + "Evade_Fail");
            }

            if (_animator.GetBool(line + "Turn"))
            {
                _animator.SetBool(line + "Turn", false);
                Debug.Log(this.name + "_UseAnimatorPatch: " + line + "Turn"); 
            }
        }
        if (_animator.GetBool("nW.Punch"))
        {
            _animator.SetBool("nW.Punch", false);
            Debug.Log(this.name + "_UseAnimatorPatch: " + "nW.Punch");
        }

        if (_animator.GetBool("nW.Punch2"))
        {
            _animator.SetBool("nW.Punch2", false);
            Debug.Log(this.name + "_UseAnimatorPatch: " + "nW.Punch2");
        }
        if (_animator.GetBool("nW.Punch3"))
        {
            _animator.SetBool("nW.Punch3", false);
            Debug.Log(this.name + "_UseAnimatorPatch: " + "nW.Punch3");
        }

        if (_animator.GetBool("nW.Kick"))
        {
            _animator.SetBool("nW.Kick", false);
            Debug.Log(this.name + "_UseAnimatorPatch: " + "nW.Kick");
        }
        if (_animator.GetBool("nW.Kick2"))
        {
            _animator.SetBool("nW.Kick2", false);
            Debug.Log(this.name + "_UseAnimatorPatch: " + "nW.Kick2");
        }

        if (_animator.GetBool("nW.Punch3"))
        {
            _animator.SetBool("nW.Punch3",false);
            Debug.Log(this.name + "_UseAnimatorPatch: "+"nW.Punch3");
        }
        if (_animator.GetBool("nW.Kick3")) 
        {
            _animator.SetBool("nW.Kick3", false);
            Debug.Log(this.name + "_UseAnimatorPatch: " + "nW.Kick3");
        }
        if (_animator.GetBool("nW.Kick4"))
        {
            _animator.SetBool("nW.Kick4", false);
            Debug.Log(this.name + "_UseAnimatorPatch: " + "nW.Kick4");
        }
    }

    public void Play(string animName)
    {
        bool patched = false;
        UseAnimatorPatch();

            // If the requested bool is still up after the patch, it is lowered instead of raised,
            // and nothing new is set.
            patched = CheckCurrent(animName);
            if (!patched)
            {
                // Within one second of a Defense or Evade request, asking for the same name again
                // is swallowed: Play("SS.Defense_Sccs") twice, 0.5 s apart, sets the bool only the
                // first time.
                if (isSameAttack)
                {
                    patched = IsTheSame(animName);
                }
            }
            if (!patched)
            {
                this.RegisterAnimation(animName);
                _animator.SetBool(animName, true);
            }
			
        pastAnimation = animName;

        if (CheckCurrentName(animName))
        {
            isSameAttack = true;
            Invoke("CheckIfSameAttack", 1f);
        }
        else
        {
            isSameAttack = false;
        }
		
    }
   

    private void CheckIfSameAttack()
    {
        UseAnimatorPatch();
        isSameAttack = false;
    }

    private void UpdateFail()
    {
    }

    bool isSameAttack = false;

    public bool IsTheSame(string currAnim)
    {
        if (currAnim == pastAnimation)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Returns true when the last requested name contains "Defense" or "Evade", e.g.
    /// "SL.Evade_Fail"; the decision rests on pastAnimation, which Play has just set to the new
    /// name.
    /// </summary>
    public bool CheckCurrentName(string currAnim)
    {
        if (pastAnimation.Contains("Defense") || pastAnimation.Contains("Evade"))
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Lowers currAnim's bool if it is up and reports whether it did; an empty name returns false
    /// without touching the Animator.
    /// </summary>
    public bool CheckCurrent(string currAnim)
    {
        if (currAnim != string.Empty && _animator.GetBool(currAnim))
        {
            Debug.Log("CheckCurrent: " + name + " :: " + currAnim);
            _animator.SetBool(currAnim, false);
            return true;
        }
        return false;
    }

    /// <summary>
    /// Players always get false; for others it lowers the last requested bool if it is still up and
    /// reports whether it did.
    /// </summary>
    public bool CheckPast(bool isPlayer)
    {
        if (isPlayer)
        {
            return false;
        }
        if (pastAnimation != string.Empty && _animator.GetBool(pastAnimation))
        {
            Debug.Log("CheckPast: " + name + " :: " + pastAnimation);
            _animator.SetBool(pastAnimation, false);
            return true;
        }
        return false;
    }

    bool waitingForWeight = false;
    double weight;
    string watingEventName;

    /// <summary>
    /// Pulses the bool for a single frame, then waits until layer 0's current state is at least 95%
    /// through its normalized time.
    /// </summary>
    public IEnumerator PlayOnce(string paramName)
    {
        Debug.Log("PlayOnce: " + name + " :: " + paramName +"__||__"+pastAnimation);
        _animator.SetBool(paramName, true);
        yield return null;
        _animator.SetBool(paramName, false);
        while (_animator.GetCurrentAnimatorStateInfo(0).normalizedTime < 0.95f)
        {
            yield return null;
        }
    }

    /// <summary>
    /// Yields every frame until layer 0's current state has the given name; it never ends if that
    /// state is never reached.
    /// </summary>
    public IEnumerator WaitForState(string eventName)
    {
        while (!_animator.GetCurrentAnimatorStateInfo(0).IsName(eventName))
        {
            yield return null;
        }
    }

    /// <summary>
    /// Waits until the named state reaches the given normalized time, playing it first if it is not
    /// already current. After entering, its bool is lowered so it does not fire again. A weight of
    /// zero returns right after Play.
    /// </summary>
    public IEnumerator WaitForAnimationWeigth(string eventName, float weight)
    {
        if (_animator.GetCurrentAnimatorStateInfo(0).IsName(eventName))
        {
            yield return StartCoroutine(WaitForWeight(weight, eventName));
        }
        else
        {
            Play(eventName);
            if (Math.Abs(weight) < float.Epsilon)
            {
                yield break;
            }
            yield return StartCoroutine(WaitForState(eventName));
            _animator.SetBool(eventName,false);
            yield return StartCoroutine(WaitForWeight(weight, eventName));
        }
    }

    /// <summary>
    /// Waits out any transition on layer 0, then waits until normalizedTime is within 0.05 of
    /// weight or the state changes: with weight 0.8 it returns once normalizedTime reaches 0.75.
    /// </summary>
    IEnumerator WaitForWeight(float weight, string eventName)
    {
        watingEventName = eventName;
        while (_animator.IsInTransition(0))
        {
            yield return null;
        }
        if (!_animator.IsInTransition(0))
        {
            while ((weight - _animator.GetCurrentAnimatorStateInfo(0).normalizedTime > 0.05f) && _animator.GetCurrentAnimatorStateInfo(0).IsName(eventName))
            {
                yield return null;
            }
        }
        waitingForWeight = false;
    }

    public void FixedUpdate()
    {
        if ((object)this._animations != null && this._animations.Count > 0)
        {
            var curr = this.CurrentInfo = _animator.GetCurrentAnimatorStateInfo(0);
            var nextA = this._animator.GetNextAnimatorStateInfo(0);
            // Acts once per new next state: when the Animator starts a transition into a
            // registered state, the bool with that state's name is lowered.
            if (nextA.nameHash != this._lastNextAnimation && this._animations.ContainsKey(nextA.nameHash))
            {
                this._animator.SetBool(this._animations[nextA.nameHash],false);
                // After SwitchToStateMachine, the bool of the current state is lowered too, and
                // the flag is cleared so this happens only once.
                if (this._changeState)
                {
                    if (this._animations.ContainsKey(curr.nameHash))
                    {
                        this._animator.SetBool(this._animations[curr.nameHash],false);
                    }
                    this._changeState = false;
                }
            }
            this._lastAnimation = curr.nameHash;
            this._lastNextAnimation = nextA.nameHash;
        }
    }
}

/*
 * Runs a pooled, hand-held grenade for one character. Init has to run first: it caches components,
 * fills the effects and explosions tables keyed by attack type, stops every particle system, hides
 * the grenade and finds the hand bones. The private On... handlers then move it through the
 * sequence: take it into a hand, pull the pin, and throw it along a computed velocity. A trigger
 * contact lights a fuse that sets the Exploded state, and Update times the blast. When the timer
 * runs out, the grenade goes back to the hand and to GrenadeManager.
 */
using System.Collections;
using System.Linq;
using UnityEngine;

public class Grenade : MonoBehaviour
{
    public enum GrenadeRange
    {
        Environment,
        Individual
    }

    public enum GrenadeAttack
    {
        Distraction,
        Toxic,
        Explosive
    }

    private enum State
    {
        Thrown,
        Exploded,
        Standby
    }

    public enum SideHand
    {
        Left,
        Right
    }

    [SerializeField]
    public readonly int[] grenadeDuration = { 8, 4, 1 };

    [SerializeField] private readonly float envRangeLifetime = 5.0f;

    [SerializeField] private readonly float envRangeExplosionSz = 10.0f;

    [SerializeField]
    private readonly float indRangeLifetime = 2.5f;

    [SerializeField]
    private readonly float indRangeExplosionSz = 2.0f;

    private SkinnedMeshRenderer GrenadeMesh;
    private Rigidbody rigidbody;
    private Transform parentHand;
    private Transform m_leftHandIk;
    private Transform m_rightHandIk;
    private Collider collider;
    private State state;
    private NVCharacterBehaviour player;

    /// <summary>
    /// Seconds spent in the Exploded state. It goes back to zero when an explosion ends, so the
    /// next throw starts from nothing.
    /// </summary>
    private float elapsedDamageTime;
    private BattleActions battleActions;
    public Transform transform;
    public Vector3 target;
    /// <summary>
    /// Update calls StartExplosion every frame, so this flag makes the particles and sound start
    /// only once per explosion.
    /// </summary>
    private bool exploding;
    /// <summary>
    /// Stops later trigger contacts during the 2.5 second fuse from starting more fuse coroutines.
    /// </summary>
    private bool fuseLit;
    private GameObject audioSrcEffect;
    public Grenade.GrenadeRange RangeType { get; set; }
    public Grenade.GrenadeAttack AttackType { get; set; }
    public Grenade.SideHand Hand { get; set; }

    private System.Collections.Generic.Dictionary<GrenadeAttack, ParticleSystem[]>
        effects = new System.Collections.Generic.Dictionary<GrenadeAttack, ParticleSystem[]>();

    private System.Collections.Generic.Dictionary<GrenadeAttack, ParticleSystem[]>
        explosions = new System.Collections.Generic.Dictionary<GrenadeAttack, ParticleSystem[]>();

    public void Init(NVCharacterBehaviour player)
    {
        AttackType = GrenadeAttack.Distraction;
        state = State.Standby;
        transform = gameObject.transform;
        collider = GetComponent<Collider>();
        battleActions = GameManager.s_current.m_BattleActions;
        rigidbody = GetComponent<Rigidbody>();
        GrenadeMesh = GetComponentInChildren<SkinnedMeshRenderer>();

        // Children ending in _0 hold the in-flight effects, and children ending in _1 hold the
        // explosions. All are stopped so nothing shows before a throw.
        effects.Add(GrenadeAttack.Explosive,
            transform.FindChild("Grenade_Explosive_0").GetComponents<ParticleSystem>());
        effects.Add(GrenadeAttack.Toxic, transform.FindChild("Grenade_Toxic_0").GetComponents<ParticleSystem>());
        effects.Add(GrenadeAttack.Distraction,
            transform.FindChild("Grenade_Distraction_0").GetComponents<ParticleSystem>());
        foreach (var a in effects.SelectMany(particleSystemse => particleSystemse.Value))
        {
            a.Stop();
        }

        explosions.Add(GrenadeAttack.Explosive,
            transform.FindChild("Grenade_Explosive_1").GetComponents<ParticleSystem>());
        explosions.Add(GrenadeAttack.Toxic,
            transform.FindChild("Grenade_Toxic_1").GetComponents<ParticleSystem>());
        explosions.Add(GrenadeAttack.Distraction,
            transform.FindChild("Grenade_Distraction_1").GetComponents<ParticleSystem>());
        foreach (var a in explosions.SelectMany(exp => exp.Value))
        {
            a.Stop();
        }

        // AttackType is still Distraction at this point, so Enable stops only that entry's effects
        // again. Its main job here is hiding the grenade and making the body kinematic.
        Enable(false);

        this.player = player;
        // FindHands reads player, so the assignment above must come first.
        FindHands();
    }

    private void OnEnterState(string stateName)
    {
        if (stateName.Equals("Run"))
        {
            Destroy(gameObject);
        }
    }

    private void Update()
    {
        // Nothing happens unless the grenade has exploded. While the game is in
        // Action_Stealth_Attack, the timer pauses.
        if ((state != State.Exploded) || (GameManager.s_current.GetCurrentState.Equals("Action_Stealth_Attack")))
            return;
        // The branches differ at the end. Non-explosive attacks stop the smoke audio started at
        // pin pull. Explosive ones reattach the particles that Detach moved to the target.
        if (AttackType != GrenadeAttack.Explosive)
        {
            StartExplosion();
            // With the <= test, a Toxic grenade (4) keeps adding deltaTime until the total passes
            // 4. Cleanup then runs on the following frame.
            if (elapsedDamageTime <= grenadeDuration[(int)AttackType])
            {
                elapsedDamageTime += Time.deltaTime;
            }
            else
            {
                elapsedDamageTime = 0.0f;

                audioSrcEffect.audio.Stop();
                // The Transform overload ignores its argument and snaps the grenade back to the
                // last hand stored in parentHand.
                MatchParent(parentHand);
                StopExplosion();
                Enable(false);
            }
        }
        else
        {
            StartExplosion();
            if (elapsedDamageTime <= grenadeDuration[(int)AttackType])
            {
                elapsedDamageTime += Time.deltaTime;
            }
            else
            {
                elapsedDamageTime = 0.0f;

                StopExplosion();
                AttachExplosion();
                MatchParent(parentHand);
                Enable(false);
            }
        }
    }

    private void StartExplosion()
    {
        if (exploding)
        {
            return;
        }

        exploding = true;
        if (AttackType == GrenadeAttack.Explosive)
        {
            AudioManager.GetInstance().PlayAudioFX("explosiongrenade");
        }

        foreach (var a in explosions[AttackType])
        {
            if (AttackType == GrenadeAttack.Explosive)
            {
                // RangeType 0 is Environment. Explosive blasts scale startSize (10 against 2), and
                // the other attacks scale startLifetime (5 against 2.5).
                a.startSize = ((int)RangeType == 0) ? envRangeExplosionSz : indRangeExplosionSz;
            }
            else
            {
                a.startLifetime = ((int)RangeType == 0) ? envRangeLifetime : indRangeLifetime;
            }

            a.Play();
        }
    }

    private void StopExplosion()
    {
        exploding = false;
        foreach (var a in explosions[AttackType])
        {
            a.Stop();
        }

        // Both end paths in Update come through here, so each finished explosion returns the
        // object to the pool exactly once.
        GrenadeManager.Enqueue(gameObject);
    }

    /// <summary>
    /// Moves the explosive particles out of the grenade's hierarchy to the aim point, so the blast
    /// appears at target wherever the grenade comes to rest. Simulate(0) resets them.
    /// </summary>
    private void DetachExplosion()
    {
        foreach (var a in explosions[GrenadeAttack.Explosive])
        {
            a.transform.parent = null;
            a.transform.position = target;
            a.Stop();
            a.Simulate(0.0f);
        }
    }

    /// <summary>
    /// Undoes DetachExplosion, so the particles travel with the grenade again for the next throw.
    /// </summary>
    private void AttachExplosion()
    {
        foreach (var a in explosions[GrenadeAttack.Explosive])
        {
            a.transform.parent = transform;
            a.transform.localPosition = Vector3.zero;
        }
    }

    /// <summary>
    /// Passing true turns the grenade into a visible physics body. Passing false hides it, freezes
    /// it as kinematic and resets state to Standby.
    /// </summary>
    public void Enable(bool enable)
    {
        SetVisible(enable);
        collider.enabled = enable;
        rigidbody.useGravity = enable;
        rigidbody.isKinematic = !enable;
        if (!enable) state = State.Standby;

        foreach (var a in effects[AttackType])
        {
            a.Stop();
        }
    }

    /// <summary>
    /// Chooses the BattleActions animation by attack and range. Only the environment distraction
    /// waits on a nested coroutine, which it runs with the 8 second duration.
    /// </summary>
    private IEnumerator CauseDamage()
    {
        switch (AttackType)
        {
            case GrenadeAttack.Toxic:
                if ((int)RangeType == (int)GrenadeRange.Environment)
                {
                    battleActions.AnimExplosionToxicEnv();
                }
                else
                {
                    battleActions.AnimExplosionToxic();
                }

                break;
            case GrenadeAttack.Distraction:
                if ((int)RangeType == (int)GrenadeRange.Environment)
                {
                    yield return StartCoroutine(battleActions.AnimDistractionEnv(grenadeDuration[(int)AttackType]));
                }
                else
                {
                    battleActions.AnimDistraction(grenadeDuration[(int)AttackType]);
                }

                break;
            case GrenadeAttack.Explosive:
                if ((int)RangeType == (int)GrenadeRange.Environment)
                {
                    battleActions.AnimExplosionEnv();
                }
                else
                {
                    battleActions.AnimExplosion();
                }

                break;
        }
    }

    public void MatchParent(SideHand hand)
    {
        // Hand bones are looked up only while no hand has been chosen yet. Value 0 (Left) picks
        // the left hand, and anything else picks the right.
        if (parentHand == null) FindHands();
        switch ((int)hand)
        {
            case 0:
                parentHand = m_leftHandIk;
                break;
            default:
                parentHand = m_rightHandIk;
                break;
        }

        transform.position = parentHand.position;
        transform.rotation = parentHand.rotation;
        transform.parent = parentHand;
    }

    private void MatchParent(Transform parentTrs)
    {
        transform.position = parentHand.position;
        transform.rotation = parentHand.rotation;
        transform.parent = parentHand;
    }

    private void FindHands()
    {
        // Transform.Find returns null when a path is missing, so the player rig must contain both
        // Weapon bones for MatchParent to work.
        m_leftHandIk =
            player.transform.Find(
                "Root/Hips/Spine/Spine1/Spine2/Spine3/LeftShoulder/LeftArm/LeftForeArm/LeftHand/Weapon");
        m_rightHandIk =
            player.transform.Find(
                "Root/Hips/Spine/Spine1/Spine2/Spine3/RightShoulder/RightArm/RightForeArm/RightHand/Weapon");
    }

    public void Detach()
    {
        transform.parent = null;

        if (AttackType == GrenadeAttack.Explosive)
        {
            DetachExplosion();
        }
    }

    public void SetVisible(bool visible)
    {
        GrenadeMesh.enabled = visible;
    }

    /// <summary>
    /// Detach comes first so the grenade moves in world space. Enable(true) turns physics on before
    /// the launch velocity is set.
    /// </summary>
    public void Throw(Vector3 targetPos)
    {
        target = targetPos;
        Detach();
        state = State.Thrown;
        Enable(true);
        rigidbody.velocity = CalculateVo();
        rigidbody.AddTorque(Vector3.up * 10.0f + Vector3.right);
    }

    /// <summary>
    /// Gives a 45° launch toward target. For example, with 10 m horizontal distance, no height
    /// difference and g 9.81, the speed is sqrt(98.1) ≈ 9.9 along (horizontal direction * 10, 10)
    /// normalized, which lands about 10 m away. The height difference is added to the distance
    /// before the square root.
    /// </summary>
    private Vector3 CalculateVo()
    {
        var v = target - transform.position;
        var height = v.y;
        v.y = 0;
        var rd = v.magnitude;
        v.y = rd;
        rd += height;
        var g = Mathf.Sqrt(rd * Physics.gravity.magnitude);
        return g * v.normalized;
    }

    private IEnumerator OnTriggerEnter(Collider other)
    {
        // Only contacts with objects on layer 0 while in flight start the fuse. After 2.5 seconds
        // the state becomes Exploded, and Update takes over on the next frame while CauseDamage
        // plays the battle animation.
        if ((other.gameObject.layer == 0) && (other.gameObject.layer != 2) && (state == State.Thrown) && !fuseLit)
        {
            fuseLit = true;
            yield return new WaitForSeconds(2.5f);
            fuseLit = false;
            state = State.Exploded;
            yield return StartCoroutine(CauseDamage());
        }
    }

    private void OnTriggerExit(Collider other)
    {
        // Plays the bounce sound on every trigger exit, whatever the collider.
        AudioManager.GetInstance().PlayAudioFX("bouncinggrenade");
    }

    private void OnTakingGrenade()
    {
        // Parents the grenade to the side chosen in Hand and shows it.
        MatchParent(Hand);
        SetVisible(true);
    }

    private void OnThrowingGrenade()
    {
        // Environment throws aim at BattleActions.bzCenter, and individual throws aim at the
        // enemy's current position.
        if ((int)RangeType == (int)GrenadeRange.Environment)
        {
            target = GameManager.s_current.m_BattleActions.bzCenter;
        }
        else
        {
            target = player.EnemyTransform.position;
        }

        Throw(target);

        AudioManager.GetInstance().PlayAudioFX("throwinggrenade");
        AudioManager.GetInstance().PlayAudioFX("nolan_throwing");

        // Restarts the flight effects from time zero so the trail follows the new throw.
        foreach (var a in effects[AttackType])
        {
            a.Simulate(0.0f);
            a.Play();
        }
    }

    private void OnGrenadePinPull()
    {
        // Resets and stops the effects, then plays them again from the start.
        foreach (var particle in effects[AttackType])
        {
            particle.Simulate(0.0f);
            particle.Stop();
        }

        foreach (var a in effects[AttackType])
        {
            a.Simulate(0.0f);
            a.Play();
        }

        if (AttackType != GrenadeAttack.Explosive)
        {
            // The audio object is kept so Update can stop the smoke sound when a non-explosive
            // explosion ends.
            audioSrcEffect = AudioManager.GetInstance().PlayAudioFX("smokegrenade");
        }
    }

    private void OnTrailStart()
    {
    }
}

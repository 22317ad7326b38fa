/*
 * Drives a fighter's attack visuals: a weapon trail whose alpha follows an animator parameter, hit
 * effects shown on the opponent, and hit sounds. Init must run first; it finds the character
 * behaviour and animator and builds one collision effect per weapon size from named child
 * transforms. The OnXStart methods set a collision height and trail lifetime, then share
 * OnWeaponStart, which links to the enemy's AnimationEffects through SetBehaviours. The collision
 * coroutines then play the hit effect on the enemy's copy, not this one, unless the enemy's
 * defence is Evade_Sccs.
 */
using UnityEngine;
using System.Collections;

public class AnimationEffects : MonoBehaviour {

    //trail
    int idTrail;
    Animator m_animator;

    //enemy
    Animator m_cbEnemyAnimator;
    AnimationEffects m_enemyEffects;
    NVCharacterBehaviour m_cbCharBehaviour;
    public int idSpeedEffect;
    public bool m_bPerforming = false;
    public bool m_bSpeedEffect = false;
    public bool m_bTrailEffect = false;
    public float speedFactor = 1.2f;

    /// <summary>
    /// Set by StartEffects and read by the collision coroutines; Evade_Sccs suppresses the hit
    /// effect and its sound.
    /// </summary>
    public ChooseDefencePanel.DefenceType m_enemyDefenseType = ChooseDefencePanel.DefenceType.Defense;
    private const float CollisionHeight = 1.2f;
    private const float SSCollisionHeight = 1.2f;
    private const float GunCollisionHeight = 1.52f;
    private const float kickCollisionHeight = 1.3f;

    /// <summary>
    /// Indexed by the current weapon's Size cast to int, and its length is the number of WeaponSize
    /// names. Init fills elements 0, 1 and 2 only.
    /// </summary>
    public Collision[] collisions;
    /// <summary>
    /// Hit effect attached to a child transform. It records the transform's local position at
    /// construction, so SetHeight changes only y and Stop can put the transform back.
    /// </summary>
    public class Collision
    {
        protected readonly Vector3 OriginalPosition;
        public Collision(Transform objTrs)
        {
            Transform = objTrs;
            OriginalPosition = objTrs.localPosition;
        }

        public CustomItem.WeaponSize Size { get; set; }
        public bool SlowMotion { get; set; }

        protected Transform Transform { get; set; }
        public void SetHeight(float height)
        {
            Transform.localPosition = new Vector3(OriginalPosition.x, height, OriginalPosition.z);
        }
        public virtual void SetCamera(Transform cameraTrs){}
        public virtual void Play(float time){ }
        public virtual void Play() { }
        public virtual void Stop(){}
        public virtual void SetVisibleTimeLapse(float vtl) { }
    }

    /// <summary>
    /// Sprite-based hit effect. Init is called on the CollisionSprite as soon as the wrapper is
    /// built.
    /// </summary>
    class WeaponCollision : Collision
    {
        private readonly CollisionSprite _sprite;
        public WeaponCollision(Transform objTrs) : base(objTrs)
        {
            _sprite = objTrs.GetComponent<CollisionSprite>();
            _sprite.Init();
        }

        public override void SetCamera(Transform cameraTrs)
        {
            _sprite.SetCamera(cameraTrs);
        }
        public override void Play(float time)
        {
            _sprite.Play(time);
        }
        public override void Stop()
        {
            _sprite.Show(false);
            Transform.localPosition = OriginalPosition;
        }

        /// <summary>
        /// Becomes the sprite's visibleTimelapse field.
        /// </summary>
        public override void SetVisibleTimeLapse(float vtl)
        {
            _sprite.visibleTimelapse = vtl;
        }
    }
    /// <summary>
    /// Particle-based hit effect for guns; it uses the parameterless Play and ignores the timed
    /// one.
    /// </summary>
    class GunCollision : Collision
    {
        private readonly ParticleSystem _sprite;
        public GunCollision(Transform objTrs) : base(objTrs)
        {
            _sprite = objTrs.GetComponent<ParticleSystem>();
        }
        public override void Play()
        {
            _sprite.Play();
        }
        public override void Stop()
        {
            _sprite.Stop();
            Transform.localPosition = OriginalPosition;
        }

        /// <summary>
        /// Sets the playback speed and also advances the particle system by the same number of
        /// seconds through Simulate, so 0.1 both slows it and moves it 0.1 s forward.
        /// </summary>
        public override void SetVisibleTimeLapse(float vtl)
        {
            _sprite.playbackSpeed = vtl;
            _sprite.Simulate(vtl);
        }
    }
    /// <summary>
    /// Written by the OnXStart methods just before they call OnWeaponStart, which reads both
    /// values.
    /// </summary>
    float height;
    float lifeTime;

    bool _initialized;

    public void Init()
    {
        _initialized = false;
        m_cbCharBehaviour = GetComponent<NVCharacterBehaviour>();
        m_animator = m_cbCharBehaviour.Animator;
        gameObject.AddComponent<AnimationSounds>();

        idTrail = Animator.StringToHash("Trail");
        idSpeedEffect = Animator.StringToHash("SEffect");

        // Each child is looked up by name under this transform, so these three objects must exist
        // under the character.
        collisions = new Collision[System.Enum.GetNames(typeof(CustomItem.WeaponSize)).Length];
        collisions[0] = new WeaponCollision(transform.Find("Attack_Collision_BIG"));
        collisions[1] = new WeaponCollision(transform.Find("Attack_Collision_SMALL"));
        collisions[2] = new GunCollision(transform.Find("Attack_Collision_GUN"));

        _initialized = true;
    }

	// Update is called once per frame
	void Update()
    {
        if (!m_bPerforming)
            return;
        TrailEffect();
    }

    public void SetCamera(Transform cameraTrs)
    {
        for (var i = 0; i < collisions.Length; i++)
            collisions[i].SetCamera(cameraTrs);
    }

    private void TrailEffect()
    {
        if (m_cbCharBehaviour == null)
            return;
        if (m_animator == null)
        {
            m_animator = GetComponent<Animator>();
        }
        // The animator's "Trail" float is copied into the trail alpha each frame, so the animation
        // curve fades the trail in and out.
        m_cbCharBehaviour.CurrentWeapon.Trail.SetAlpha(m_animator.GetFloat(idTrail));
    }

    private void RightTransformTrail()
    {
        m_cbCharBehaviour.CurrentWeapon.SwitchTrail(true);
    }

    private void LeftTransformTrail()
    {
        m_cbCharBehaviour.CurrentWeapon.SwitchTrail(false);
    }

    /// <summary>
    /// Must run before anything reads the enemy fields. OnWeaponStart and OnHGCollision call it, so
    /// DisableAllEffects relies on one of them having run first.
    /// </summary>
    private void SetBehaviours()
    {
        if (!m_animator)
            m_animator = GetComponent<Animator>();
        m_cbEnemyAnimator = m_cbCharBehaviour.EnemyBehaviour.Animator;

        m_enemyEffects = m_cbCharBehaviour.EnemyBehaviour.m_animationEffects;
    }

    /// <summary>
    /// Also stops the hit effect on the enemy and sets both animators back to normal speed.
    /// </summary>
    public void DisableAllEffects()
    {
        StopEffects();
        m_cbCharBehaviour.CurrentWeapon.Trail.Enable(false);
        m_enemyEffects.DisableCollision();

        m_animator.speed = 1f;
        m_cbEnemyAnimator.speed = 1f;
    }

    public void DisableCollision()
    {
        // Uses the current weapon's size to pick which effect to stop.
        collisions[(int)m_cbCharBehaviour.CurrentWeapon.Size].Stop();
    }

    /// <summary>
    /// Of the trail flags, only m_bTrailEffect is changed, and it is always set to true.
    /// </summary>
    public void StartEffects(string attackWeapon, ChooseDefencePanel.DefenceType defense, bool sEffect, bool enableTrail)
    {
        m_bSpeedEffect = sEffect;
        m_bTrailEffect = true;
        m_enemyDefenseType = defense;
        m_bPerforming = true;
    }

    public void StartEffects(ChooseDefencePanel.DefenceType defense)
    {
        m_bTrailEffect = true;
        m_enemyDefenseType = defense;
        m_bPerforming = true;
    }

    public void StopEffects()
    {
        m_bPerforming = false;
        m_bSpeedEffect = false;
        m_bTrailEffect = false;
        m_cbCharBehaviour.CurrentWeapon.Trail.ResetLifeTime();
        m_cbCharBehaviour.CurrentWeapon.Trail.ResetAlpha();
    }

    /// <summary>
    /// Effects are placed on the enemy's collisions array, selected by this character's weapon
    /// size. That puts the hit visual on the opponent at the height chosen by the calling OnXStart
    /// method.
    /// </summary>
    public void OnWeaponStart()
    {
        m_bPerforming = true;
        SetBehaviours();

        //weapon colision effect
        m_enemyEffects.collisions[(int)m_cbCharBehaviour.CurrentWeapon.Size].SetHeight(height);
        m_enemyEffects.collisions[(int)m_cbCharBehaviour.CurrentWeapon.Size].SetVisibleTimeLapse(1.0f);

        m_cbCharBehaviour.CurrentWeapon.Trail.SetLifeTime(lifeTime);

        if (m_cbCharBehaviour.IsPlayer)
        {
            m_enemyEffects.collisions[(int)m_cbCharBehaviour.CurrentWeapon.Size].SetVisibleTimeLapse(1.0f);
        }
        else
        {
            m_enemyEffects.collisions[(int)m_cbCharBehaviour.CurrentWeapon.Size].SetVisibleTimeLapse(1.0f);
        }
        //trail + speed effect
        m_cbCharBehaviour.CurrentWeapon.Trail.Enable(true);
    }

    /// <summary>
    /// Played time is the reciprocal of the animator speed. At speed 0.5 the effect gets 2, and at
    /// normal speed it gets 1. After half a second the trail lifetime is reset, whether or not the
    /// hit was shown.
    /// </summary>
    public IEnumerator OnWeaponCollision()
    {
        if (!m_enemyDefenseType.Equals(ChooseDefencePanel.DefenceType.Evade_Sccs))
        {
            m_enemyEffects.collisions[(int)m_cbCharBehaviour.CurrentWeapon.Size].Play(1f / m_animator.speed);
            PlaySound();
        }

        yield return new WaitForSeconds(.5f);
        m_cbCharBehaviour.CurrentWeapon.Trail.ResetLifeTime();
    }

    void PlaySound()
    {
        // Kick, fist and wood materials give the blunt "fisthit" sound; every other material gives
        // "ironhit".
        if (m_cbCharBehaviour.CurrentWeapon.MaterialType == CustomItem.MaterialType.kick || m_cbCharBehaviour.CurrentWeapon.MaterialType == CustomItem.MaterialType.fist || m_cbCharBehaviour.CurrentWeapon.MaterialType == CustomItem.MaterialType.wood)
            AudioManager.GetInstance().PlayAudioFX("fisthit");
        else
            AudioManager.GetInstance().PlayAudioFX("ironhit");
    }

    /// <summary>
    /// Enables the trail and plays the shot sound even on an evade; only the impact effect and
    /// "gunhit" depend on the defence.
    /// </summary>
    public IEnumerator OnHGCollision()
    {
        SetBehaviours();
        m_cbCharBehaviour.CurrentWeapon.Trail.Enable(true);
        AudioManager.GetInstance().PlayAudioFX("gunshoot");

        // With an animator speed below 1, for example 0.5 during slow motion, the effect's visible
        // time lapse drops to 0.1.
        if (m_animator.speed < 1f)
            m_enemyEffects.collisions[(int)m_cbCharBehaviour.CurrentWeapon.Size].SetVisibleTimeLapse(0.1f);

        if (!m_enemyDefenseType.Equals(ChooseDefencePanel.DefenceType.Evade_Sccs))
        {
            // Gun hits use their own fixed height instead of the height field set by an OnXStart
            // method.
            m_enemyEffects.collisions[(int)m_cbCharBehaviour.CurrentWeapon.Size].SetHeight(GunCollisionHeight);
            m_enemyEffects.collisions[(int)m_cbCharBehaviour.CurrentWeapon.Size].Play();
            AudioManager.GetInstance().PlayAudioFX("gunhit");
        }

        yield return new WaitForSeconds(.5f);
    }

    /// <summary>
    /// Fist and kick attacks differ only in collision height, 1.2 against 1.3; both use a trail
    /// lifetime of 10.
    /// </summary>
    public void OnFistStart()
    {
        height = CollisionHeight;
        lifeTime = 10.0f;
        OnWeaponStart();
    }

    public void OnKickStart()
    {
        height = kickCollisionHeight;
        lifeTime = 10.0f;
        OnWeaponStart();
    }

    /// <summary>
    /// This attack and OnSLStart use the longer trail lifetime of 40; the other start methods use
    /// 10.
    /// </summary>
    public void OnBSStart()
    {
        height = CollisionHeight;
        lifeTime = 40.0f;
        OnWeaponStart();
    }

    public void OnSLStart()
    {
        height = CollisionHeight;
        lifeTime = 40.0f;
        OnWeaponStart();
    }

    public void OnBLStart()
    {
        height = CollisionHeight;
        lifeTime = 10.0f;
        OnWeaponStart();
    }

    public void OnSSStart()
    {
        height = SSCollisionHeight;
        lifeTime = 10.0f;
        OnWeaponStart();
    }
}

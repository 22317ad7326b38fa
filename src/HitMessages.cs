/*
 * Spawns floating combat text over a UI panel: miss, critical and counter labels, defence results
 * and plain damage numbers. Start fills a lookup from enum names to localised strings, which every
 * spawn reads. Each message is instantiated from a prefab at a viewport spot on the player's or
 * the enemy's side, given its text, a height, and a lifetime through AnimationHit, tilted at
 * random and parented to the panel. Spawned objects are kept in a list, so DestroyOne can remove a
 * single one and DestroyAll all of them. All spawn methods do nothing while m_isActiveHitMessages
 * is false.
 */
using UnityEngine;
using System.Collections.Generic;


public class HitMessages : MonoBehaviour {

    /// <summary>
    /// None means no label, only a signed damage number.
    /// </summary>
    public enum HitType {Miss, Critical, Counter, None}

    public GameObject m_Defense;
    public GameObject m_miss; 
    public GameObject m_critical;
    public GameObject m_Counter;
    public GameObject m_damage;

    public Transform m_UIPanelTrans;

    public bool m_isActiveHitMessages;

    /// <summary>
    /// Viewport coordinates in 0..1; y is flipped below as 1 - y, so 0.74 lands 0.26 up from the
    /// bottom edge. The player side is at x 0.8, the enemy side at x 0.17.
    /// </summary>
    Vector2 m_positionPlayerMessages = new Vector2(.8f, .74f);
    Vector2 m_positionEnemyMessages = new Vector2(.17f, .74f);
    
    /// <summary>
    /// Also flipped; the world y of this viewport height is what AnimationHit receives as its
    /// height argument.
    /// </summary>
    float m_minPositionY = .4f;

    /// <summary>
    /// Lifetime passed to each AnimationHit.
    /// </summary>
    float m_Time = 1.5f;

    /// <summary>
    /// Each message is tilted by a random angle between -30 and 30 degrees about the z axis.
    /// </summary>
    float m_maxRotationModify = 30f;

    string m_newline = "\n";

    /// <summary>
    /// Every spawned message, so DestroyOne and DestroyAll can find it.
    /// </summary>
    List<GameObject> m_elements = new List<GameObject>();
    /// <summary>
    /// Keys are enum names as strings; Dictionary.Add throws ArgumentException if two of the names
    /// below match.
    /// </summary>
    Dictionary<string, string> translationsDefense = new Dictionary<string, string>();

    void Start()
    {
        this.translationsDefense.Add(ChooseDefencePanel.DefenceType.Basic.ToString(), LanguageManager.GetText("battle_hit_basic"));
        // HitType.Counter also resolves through this key, because both enums print "Counter".
        this.translationsDefense.Add(ChooseDefencePanel.DefenceType.Counter.ToString(), LanguageManager.GetText("battle_hit_counter"));
        this.translationsDefense.Add(ChooseDefencePanel.DefenceType.Defense.ToString(), LanguageManager.GetText("battle_hit_defense"));
        this.translationsDefense.Add(ChooseDefencePanel.DefenceType.Defense_Sccs.ToString(), LanguageManager.GetText("battle_hit_Defense_Sccs"));
        this.translationsDefense.Add(ChooseDefencePanel.DefenceType.Protect.ToString(), LanguageManager.GetText("battle_hit_Protect"));
        this.translationsDefense.Add(ChooseDefencePanel.DefenceType.Evade.ToString(), LanguageManager.GetText("battle_hit_Evade"));
        this.translationsDefense.Add(ChooseDefencePanel.DefenceType.Evade_Sccs.ToString(), LanguageManager.GetText("battle_hit_Evade_Sccs"));

        this.translationsDefense.Add(HitType.Miss.ToString(), LanguageManager.GetText("battle_hit_miss"));
        this.translationsDefense.Add(HitType.Critical.ToString(), LanguageManager.GetText("battle_hit_critical"));
    }

    public void InstanciateMessages(bool isPlayer, HitType hitType)
    {
        if (!this.m_isActiveHitMessages)
            return;
        // Forwards zero damage, so HitType.None shows nothing through this overload.
        InstanciateMessages(isPlayer, hitType, 0);
    }

    public void InstanciateMessages(ChooseDefencePanel.DefenceType def)
    {
        if (!this.m_isActiveHitMessages)
            return;

		// Depth from the camera used only to convert the reference height into world space.
		int z = 9;
		GameObject ob = null;
		Vector3 position = Vector3.zero;
        Vector3 viewPosition = Camera.main.ViewportToWorldPoint(new Vector3(this.m_positionPlayerMessages.x, 1 - this.m_minPositionY, z));

        // Defence results always spawn on the player's side.
        position = Camera.main.ViewportToWorldPoint(new Vector3(this.m_positionPlayerMessages.x, 1 - this.m_positionPlayerMessages.y, 0));
        // A viewport depth of 0 yields a point at the camera's own depth, so z is reset to 0
        // afterwards.
        position.z = 0f;
        ob = (GameObject)Instantiate(m_Defense, position, Quaternion.identity);
        AnimationHit anim = ob.GetComponent<AnimationHit>();
        // A DefenceType without an entry in the lookup throws KeyNotFoundException here.
        anim.InsertInfo(this.translationsDefense[def.ToString()], viewPosition.y, m_Time, this);
        m_elements.Add(ob);
        ob.transform.Rotate(Vector3.forward * Random.Range(-1f * m_maxRotationModify, m_maxRotationModify));
        // Assigning transform.parent keeps the world position and the random tilt.
        ob.transform.parent = this.m_UIPanelTrans;
    }

    public void InstanciateMessages(bool isPlayer, HitType hitType, int damage)
    {
        // Nothing is shown when there is neither a label nor a damage value.
        if (!this.m_isActiveHitMessages || (hitType == HitType.None && damage == 0))
            return;
		int z = 9;
		GameObject ob = null;
		Vector3 position = Vector3.zero;
        Vector3 viewPosition = Camera.main.ViewportToWorldPoint(new Vector3(this.m_positionPlayerMessages.x, 1 - this.m_minPositionY, z));
        if (isPlayer)
        {
            position = Camera.main.ViewportToWorldPoint(new Vector3(this.m_positionPlayerMessages.x, 1 - this.m_positionPlayerMessages.y, 0));
        }
        else
        {
            position = Camera.main.ViewportToWorldPoint(new Vector3(this.m_positionEnemyMessages.x, 1 - this.m_positionEnemyMessages.y, 0));
        }
        position.z = 0f;
        AnimationHit anim;
        string damageString = string.Empty;
        // Any non-zero damage adds a second line: 12 gives "\n+ 12" and -7 gives "\n- 7".
        if (damage > 0 || damage < 0)
        {
            damageString = this.m_newline + ((damage > 0) ? "+ " : "- ") + Mathf.Abs(damage);
        }
        // Each case uses its own prefab; only None shows the bare number without the label and
        // newline.
        switch (hitType)
        {
            case HitType.Miss:
                ob = (GameObject)Instantiate(m_miss, position, Quaternion.identity);
                anim = ob.GetComponent<AnimationHit>();
                anim.InsertInfo(this.translationsDefense[hitType.ToString()] + damageString, viewPosition.y, m_Time, this);
                m_elements.Add(ob);
                break;
            case HitType.Critical:
                ob = (GameObject)Instantiate(m_critical, position, Quaternion.identity);
                anim = ob.GetComponent<AnimationHit>();
                anim.InsertInfo(this.translationsDefense[hitType.ToString()] + damageString, viewPosition.y, m_Time, this);
                m_elements.Add(ob);
                break;
            case HitType.Counter:
                ob = (GameObject)Instantiate(m_Counter, position, Quaternion.identity);
                anim = ob.GetComponent<AnimationHit>();
                anim.InsertInfo(this.translationsDefense[hitType.ToString()] + damageString, viewPosition.y, m_Time, this);
                m_elements.Add(ob);
                break;
            case HitType.None:
                ob = (GameObject)Instantiate(m_damage, position, Quaternion.identity);
                anim = ob.GetComponent<AnimationHit>();
                // The early return guarantees damage is non-zero here, so the sign prefix is
                // meaningful.
                anim.InsertInfo(((damage > 0) ? "+ " : "- ") + Mathf.Abs(damage), viewPosition.y, m_Time, this);
                m_elements.Add(ob);
                break;

        }
        // Every named HitType value assigns ob above, so the rotation has a target.
        ob.transform.Rotate(Vector3.forward * Random.Range(-1f * m_maxRotationModify, m_maxRotationModify));
        ob.transform.parent = this.m_UIPanelTrans;
    }

    public void DestroyOne(GameObject obj)
    {
        // Only the first match is removed, and an object not in the list is not destroyed.
        for (int i = 0; i < m_elements.Count; i++)
        {
            if (obj == m_elements[i])
            {
                m_elements.RemoveAt(i);
                Destroy(obj);
                break;
            }
        }
    }

    public void DestroyAll()
    {
        if (m_elements != null)
        {
            foreach(GameObject o in m_elements)
            {
                // Unity's Destroy takes effect after the current update, not immediately.
                Destroy(o);
            }
        }
        // The list is replaced with an empty one right away, even though the objects are still
        // alive until their deferred destruction.
        m_elements = new List<GameObject>();

    }

}

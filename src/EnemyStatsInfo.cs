/*
 * Builds a stats readout for one enemy ability on demand: ShowStatsInfo clones a prefab loaded by
 * asset path, fills the placeholder tokens in its first label with the ability's base stat values,
 * and attaches the clone to this object at a fixed offset. Each call instantiates a fresh panel,
 * and this class keeps no reference to earlier ones.
 */
using System;
using UnityEngine;

public class EnemyStatsInfo : MonoBehaviour
{
    public void ShowStatsInfo(Ability enemyAbility)
    {
        // The clone first appears 100 units below the world origin. Its final place is set only
        // after it is parented, further down.
        GameObject panel = (GameObject)Instantiate(Resources.LoadAssetAtPath<GameObject>("Assets/Game/Prefabs/DebugHUD/StatsGUI.prefab"),Vector3.up * -100f, Quaternion.identity);

        // The label found here, which may sit on the panel root itself, holds the whole template.
        // Only this one label is filled in.
        UILabel label = panel.GetComponentInChildren<UILabel>();

        // The template text carries literal tokens such as "baseStats.stealth". Each Replace swaps
        // every occurrence of one token for the matching number's ToString output.
        string text = label.text;

        text =text.Replace("baseStats.physicalAttackFist",enemyAbility.m_baseStats.m_physicalAttackFist.ToString());
        text =text.Replace("baseStats.physicalAttackKick",enemyAbility.m_baseStats.m_physicalAttackKick.ToString());
        text =text.Replace("baseStats.physicalAttackHammers",enemyAbility.m_baseStats.m_physicalAttackHammers.ToString());
        text =text.Replace("baseStats.physicalAttackKnives",enemyAbility.m_baseStats.m_physicalAttackKnives.ToString());
        text =text.Replace("baseStats.physicalAttackBats",enemyAbility.m_baseStats.m_physicalAttackBats.ToString());
        text =text.Replace("baseStats.physicalAttackBlades",enemyAbility.m_baseStats.m_physicalAttackBlades.ToString());

        text =text.Replace("baseStats.accuracyFist",enemyAbility.m_baseStats.m_accuracyFist.ToString());
        text =text.Replace("baseStats.accuracyKick",enemyAbility.m_baseStats.m_accuracyKick.ToString());
        text =text.Replace("baseStats.accuracyHammers",enemyAbility.m_baseStats.m_accuracyHammers.ToString());
        text =text.Replace("baseStats.accuracyKnives",enemyAbility.m_baseStats.m_accuracyKnives.ToString());
        text =text.Replace("baseStats.accuracyBats",enemyAbility.m_baseStats.m_accuracyBats.ToString());
        text =text.Replace("baseStats.accuracyBlades",enemyAbility.m_baseStats.m_accuracyBlades.ToString());
        text =text.Replace("baseStats.accuracyGun",enemyAbility.m_baseStats.m_accuracyGun.ToString());

        text =text.Replace("baseStats.physicalResistanceFist",enemyAbility.m_baseStats.m_physicalResistanceFist.ToString());
        text =text.Replace("baseStats.physicalResistanceKick",enemyAbility.m_baseStats.m_physicalResistanceKick.ToString());
        text =text.Replace("baseStats.physicalResistanceHammers",enemyAbility.m_baseStats.m_physicalResistanceHammers.ToString());
        text =text.Replace("baseStats.physicalResistanceKnives",enemyAbility.m_baseStats.m_physicalResistanceKnives.ToString());
        text =text.Replace("baseStats.physicalResistanceBats",enemyAbility.m_baseStats.m_physicalResistanceBats.ToString());
        text =text.Replace("baseStats.physicalResistanceBlades",enemyAbility.m_baseStats.m_physicalResistanceBlades.ToString());
        text =text.Replace("baseStats.physicalResistanceGun",enemyAbility.m_baseStats.m_physicalResistanceGun.ToString());

        text =text.Replace("baseStats.physicalDefenseFist",enemyAbility.m_baseStats.m_physicalDefenseFist.ToString());
        text =text.Replace("baseStats.physicalDefenseKick",enemyAbility.m_baseStats.m_physicalDefenseKick.ToString());
        text =text.Replace("baseStats.physicalDefenseHammers",enemyAbility.m_baseStats.m_physicalDefenseHammers.ToString());
        text =text.Replace("baseStats.physicalDefenseKnives",enemyAbility.m_baseStats.m_physicalDefenseKnives.ToString());
        // Because replacement is plain substring matching, a token that is the start of a longer
        // one would also rewrite the front of that longer token, so the order of these calls
        // matters.
        text =text.Replace("baseStats.physicalDefenseBat",enemyAbility.m_baseStats.m_physicalDefenseBat.ToString());
        text =text.Replace("baseStats.physicalDefenseBlades",enemyAbility.m_baseStats.m_physicalDefenseBlades.ToString());

        text =text.Replace("baseStats.stealth",enemyAbility.m_baseStats.m_stealth.ToString());
        text =text.Replace("baseStats.intimidation",enemyAbility.m_baseStats.m_intimidation.ToString());
        text =text.Replace("baseStats.awareness",enemyAbility.m_baseStats.m_awareness.ToString());

        label.text =text;

        // Changing the parent keeps the current world position, so the local position must be set
        // afterwards to take effect.
        panel.transform.parent = gameObject.transform;

        // Assigning forward turns the panel so its forward axis points opposite this object's
        // forward.
        panel.transform.forward = -gameObject.transform.forward;
        panel.transform.localPosition = new Vector3(1.13f, 2.28f, 0.24f);
    }
}

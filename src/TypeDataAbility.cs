/*
 * Fills one row group of store stat labels with old, new and base values for a chosen stat family.
 * UpdateSpecs first clears every label, then m_myStat selects accuracy, physical defense, physical
 * attack, physical resistance, or a default group for any other value. The four named families
 * write six labels in the order fist, kick, bats, blades, hammers, knives. The default group
 * writes three labels: stealth, disarm and intimidation. Base values always come from the item's
 * m_ArmorWeaponsDatabase base stats, so _item and that chain must be non-null.
 */
using UnityEngine;

public class TypeDataAbility : MonoBehaviour
{	
	/// <summary>
	/// Decides which field family UpdateSpecs writes; any value other than the four listed cases
	/// falls through to DefaultStats.
	/// </summary>
	public Player.E_BASE_STATS m_myStat;
	
	/// <summary>
	/// Index order matters: position i receives the i-th stat of the chosen family. The four named
	/// families need at least six entries and the default needs three.
	/// </summary>
	public StoreStatLabel[] m_StatLabels;
	
	public void UpdateSpecs(CustomItem.Stats old_stats, CustomItem.Stats new_stats, CustomItem _item)
	{
		// Clears every label first, so any labels past the ones the chosen family writes, such as
		// entries 3 to 5 in the default case, stay reset.
		ResetSpecs();
		switch(m_myStat)
		{
		case Player.E_BASE_STATS.STAT_ACCURACY:
			UpdateAccuracyStats(old_stats, new_stats, _item);
			break;
		case Player.E_BASE_STATS.STAT_PHYSDEF:
			UpdateDefenceStats(old_stats, new_stats, _item);
			break;
		case Player.E_BASE_STATS.STAT_PHYSATK:
			UpdateAttackStats(old_stats, new_stats, _item);
			break;
		case Player.E_BASE_STATS.STAT_PHYSRES:
			UpdateResistanceStats(old_stats, new_stats, _item);
			break;
		default:
			DefaultStats(old_stats, new_stats, _item);
			break;
		}
	}
	
	/// <summary>
	/// Each call passes the old value, the new value and the database base value for one attack
	/// type to one label; how they are shown is decided by StoreStatLabel.
	/// </summary>
	private void UpdateAccuracyStats(CustomItem.Stats old_stats, CustomItem.Stats new_stats, CustomItem _item)
	{
		m_StatLabels[0].UpdateLabel( old_stats.m_accuracyFist, new_stats.m_accuracyFist, _item.m_ArmorWeaponsDatabase.m_BaseStats.m_Stats.m_accuracyFist);
		m_StatLabels[1].UpdateLabel( old_stats.m_accuracyKick, new_stats.m_accuracyKick, _item.m_ArmorWeaponsDatabase.m_BaseStats.m_Stats.m_accuracyKick);
		m_StatLabels[2].UpdateLabel( old_stats.m_accuracyBats, new_stats.m_accuracyBats, _item.m_ArmorWeaponsDatabase.m_BaseStats.m_Stats.m_accuracyBats);
		m_StatLabels[3].UpdateLabel( old_stats.m_accuracyBlades, new_stats.m_accuracyBlades, _item.m_ArmorWeaponsDatabase.m_BaseStats.m_Stats.m_accuracyBlades);
		m_StatLabels[4].UpdateLabel( old_stats.m_accuracyHammers, new_stats.m_accuracyHammers, _item.m_ArmorWeaponsDatabase.m_BaseStats.m_Stats.m_accuracyHammers);
		m_StatLabels[5].UpdateLabel( old_stats.m_accuracyKnives, new_stats.m_accuracyKnives, _item.m_ArmorWeaponsDatabase.m_BaseStats.m_Stats.m_accuracyKnives);
	}
	
	/// <summary>
	/// Uses m_physicalDefenseBat at index 2, not the plural form used by the other families.
	/// </summary>
	private void UpdateDefenceStats(CustomItem.Stats old_stats, CustomItem.Stats new_stats, CustomItem _item)
	{
		m_StatLabels[0].UpdateLabel( old_stats.m_physicalDefenseFist, new_stats.m_physicalDefenseFist, _item.m_ArmorWeaponsDatabase.m_BaseStats.m_Stats.m_physicalDefenseFist);
		m_StatLabels[1].UpdateLabel( old_stats.m_physicalDefenseKick, new_stats.m_physicalDefenseKick, _item.m_ArmorWeaponsDatabase.m_BaseStats.m_Stats.m_physicalDefenseKick);
		m_StatLabels[2].UpdateLabel( old_stats.m_physicalDefenseBat, new_stats.m_physicalDefenseBat, _item.m_ArmorWeaponsDatabase.m_BaseStats.m_Stats.m_physicalDefenseBat);
		m_StatLabels[3].UpdateLabel( old_stats.m_physicalDefenseBlades, new_stats.m_physicalDefenseBlades, _item.m_ArmorWeaponsDatabase.m_BaseStats.m_Stats.m_physicalDefenseBlades);
		m_StatLabels[4].UpdateLabel( old_stats.m_physicalDefenseHammers, new_stats.m_physicalDefenseHammers, _item.m_ArmorWeaponsDatabase.m_BaseStats.m_Stats.m_physicalDefenseHammers);
		m_StatLabels[5].UpdateLabel( old_stats.m_physicalDefenseKnives, new_stats.m_physicalDefenseKnives, _item.m_ArmorWeaponsDatabase.m_BaseStats.m_Stats.m_physicalDefenseKnives);
	}
	
	private void UpdateAttackStats(CustomItem.Stats old_stats, CustomItem.Stats new_stats, CustomItem _item)
	{
		m_StatLabels[0].UpdateLabel( old_stats.m_physicalAttackFist, new_stats.m_physicalAttackFist, _item.m_ArmorWeaponsDatabase.m_BaseStats.m_Stats.m_physicalAttackFist);
		m_StatLabels[1].UpdateLabel( old_stats.m_physicalAttackKick, new_stats.m_physicalAttackKick, _item.m_ArmorWeaponsDatabase.m_BaseStats.m_Stats.m_physicalAttackKick);
		m_StatLabels[2].UpdateLabel( old_stats.m_physicalAttackBats, new_stats.m_physicalAttackBats, _item.m_ArmorWeaponsDatabase.m_BaseStats.m_Stats.m_physicalAttackBats);
		m_StatLabels[3].UpdateLabel( old_stats.m_physicalAttackBlades, new_stats.m_physicalAttackBlades, _item.m_ArmorWeaponsDatabase.m_BaseStats.m_Stats.m_physicalAttackBlades);
		m_StatLabels[4].UpdateLabel( old_stats.m_physicalAttackHammers, new_stats.m_physicalAttackHammers, _item.m_ArmorWeaponsDatabase.m_BaseStats.m_Stats.m_physicalAttackHammers);
		m_StatLabels[5].UpdateLabel( old_stats.m_physicalAttackKnives, new_stats.m_physicalAttackKnives, _item.m_ArmorWeaponsDatabase.m_BaseStats.m_Stats.m_physicalAttackKnives);
	}
	
	private void UpdateResistanceStats(CustomItem.Stats old_stats, CustomItem.Stats new_stats, CustomItem _item)
	{
		m_StatLabels[0].UpdateLabel( old_stats.m_physicalResistanceFist, new_stats.m_physicalResistanceFist, _item.m_ArmorWeaponsDatabase.m_BaseStats.m_Stats.m_physicalResistanceFist);
		m_StatLabels[1].UpdateLabel( old_stats.m_physicalResistanceKick, new_stats.m_physicalResistanceKick, _item.m_ArmorWeaponsDatabase.m_BaseStats.m_Stats.m_physicalResistanceKick);
		m_StatLabels[2].UpdateLabel( old_stats.m_physicalResistanceBats, new_stats.m_physicalResistanceBats, _item.m_ArmorWeaponsDatabase.m_BaseStats.m_Stats.m_physicalResistanceBats);
		m_StatLabels[3].UpdateLabel( old_stats.m_physicalResistanceBlades, new_stats.m_physicalResistanceBlades, _item.m_ArmorWeaponsDatabase.m_BaseStats.m_Stats.m_physicalResistanceBlades);
		m_StatLabels[4].UpdateLabel( old_stats.m_physicalResistanceHammers, new_stats.m_physicalResistanceHammers, _item.m_ArmorWeaponsDatabase.m_BaseStats.m_Stats.m_physicalResistanceHammers);
		m_StatLabels[5].UpdateLabel( old_stats.m_physicalResistanceKnives, new_stats.m_physicalResistanceKnives, _item.m_ArmorWeaponsDatabase.m_BaseStats.m_Stats.m_physicalResistanceKnives);
	}
	
	/// <summary>
	/// Covers every stat other than the four handled above, writing only indices 0 to 2.
	/// </summary>
	private void DefaultStats(CustomItem.Stats old_stats, CustomItem.Stats new_stats, CustomItem _item)
	{
		m_StatLabels[0].UpdateLabel( old_stats.m_stealth, new_stats.m_stealth, _item.m_ArmorWeaponsDatabase.m_BaseStats.m_Stats.m_stealth);
		m_StatLabels[1].UpdateLabel( old_stats.m_disarm, new_stats.m_disarm, _item.m_ArmorWeaponsDatabase.m_BaseStats.m_Stats.m_disarm);
		m_StatLabels[2].UpdateLabel( old_stats.m_intimidation, new_stats.m_intimidation, _item.m_ArmorWeaponsDatabase.m_BaseStats.m_Stats.m_intimidation);
	}
	
	/// <summary>
	/// Resets every entry in m_StatLabels, however many the chosen family writes.
	/// </summary>
	public void ResetSpecs()
	{
		for(int i = 0; i < m_StatLabels.Length; i++)
		{
			m_StatLabels[i].ResetSpecs();
		}
	}
}

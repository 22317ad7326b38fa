/*
 * Keeps the player's counts of health, stamina and adrenaline packs and of six grenade kinds,
 * shared through a singleton created on first access. The constructor sizes the grenade array to
 * six and loads the counts from GameSettingsManager. The isInit flag lets that load run only once
 * per instance. OverrideSettingsFromParse also sets the flag, so a later LoadSettings call will
 * not replace values that were overridden. SaveSettings writes the counts back, and the Use
 * methods cap each request at the stock on hand.
 */
using UnityEngine;

public class DataCombatItems 
{
	/// <summary>
	/// The order matters: values 0 to 5 index m_granade and match the fixed slots used in
	/// SaveSettings and LoadSettings.
	/// </summary>
	public enum CombatItemsType {
		Individual_Distraction,
		Group_Distraction,
		Individual_Toxic,
		Group_Toxic,
		Individual_Explosive,
		Group_Explosive	
	}
	
	
	
	public class Granade {
		public CombatItemsType type;
		public int m_Granades;
	}
	
	private bool isInit = false;
	
	public int m_HealthPacks;
	public int m_StaminaPacks;
	public int m_AdrenalinePacks;
	public Granade[] m_granade;
	
	
	private static DataCombatItems combatItems;
	/// <summary>
	/// The first read builds the instance, and its constructor loads the stored counts at that
	/// moment.
	/// </summary>
	public static DataCombatItems current
	{
		get
		{
			if(combatItems == null)
			{
				combatItems = new DataCombatItems();
			}
			return combatItems;
		}
	}
	
	/// <summary>
	/// Each pack is worth 50.
	/// </summary>
	private const int _amountHealth = 50;
	private const int _amountStamina = 50;
	private const int _amountMaxStamina = 50;
	
	public DataCombatItems()
	{
		m_granade = new Granade[6];
		LoadSettings();
	}
	
	/// <summary>
	/// Uses at most the packs held and returns the total effect for the caller to apply. For
	/// example, asking for 3 with 2 held uses 2, adds 2 to HealthUsed and returns 100.
	/// </summary>
	public int UseHealthPacks(int cant)
	{
		
		if(cant > m_HealthPacks)
		{
			cant = m_HealthPacks;
		}
		m_HealthPacks -= cant;
		RecordsManager.HealthUsed += cant;
		return cant * _amountHealth;
	}
	
	/// <summary>
	/// Caps the request like the other Use methods. Instead of returning an amount, it adds 50 per
	/// pack straight to Player.CurrentStamina.
	/// </summary>
	public void UseStaminaPacks(int cant)
	{	
		if(cant > m_StaminaPacks)
		{
			cant = m_StaminaPacks;
		}
		m_StaminaPacks -= cant;
		Player.CurrentStamina += cant * _amountStamina;
	}
	
	/// <summary>
	/// Caps the request at the packs held and adds the count to AdrenalineUsed. It returns the
	/// count times the health constant (50 per pack).
	/// </summary>
	public int UseAdrenalinePacks(int cant)
	{
		if(cant > m_AdrenalinePacks)
		{
			cant = m_AdrenalinePacks;
		}
		m_AdrenalinePacks -= cant;
		RecordsManager.AdrenalineUsed += cant;
		return cant * _amountHealth;
	}
	
	/// <summary>
	/// Sets the count outright with no floor or cap.
	/// </summary>
	public void SetGranade(CombatItemsType type, int cant)
	{
		m_granade[(int)type].m_Granades = cant;
	}
	
	public int GetGranade(CombatItemsType type)
	{
		return m_granade[(int)type].m_Granades;
	}
	
	/// <summary>
	/// Adds with no upper limit.
	/// </summary>
	public void AddGrenade(CombatItemsType type, int quantity)
	{
		m_granade[ (int)type ].m_Granades += quantity;
	}
	
	/// <summary>
	/// The count is floored at zero. For example, 2 held minus 5 gives 0, and the method returns
	/// that remaining count.
	/// </summary>
	public int RemoveGrenade(CombatItemsType type, int quantity)
	{
		m_granade[ (int)type ].m_Granades -= quantity;
		
		if( m_granade[ (int)type ].m_Granades < 0 )
			m_granade[ (int)type ].m_Granades = 0;
		
		return m_granade[ (int)type ].m_Granades;
	}
	
	/// <summary>
	/// Each count is written twice: to the base property and to its matching current property.
	/// </summary>
	public void SaveSettings()
	{
		GameSettingsManager.HealthPacks = m_HealthPacks;
		GameSettingsManager.StaminaPacks = m_StaminaPacks;
		GameSettingsManager.AdrenalinePacks = m_AdrenalinePacks;
		
		GameSettingsManager.currentHealthPacks = m_HealthPacks;
		GameSettingsManager.currentStaminaPacks = m_StaminaPacks;
		GameSettingsManager.currentAdrenalinePacks = m_AdrenalinePacks;
		
		GameSettingsManager.IndividualDistractionGrenade = m_granade[0].m_Granades;
		GameSettingsManager.GroupDistractionGrenade = m_granade[1].m_Granades;
		GameSettingsManager.IndividualToxicGrenade = m_granade[2].m_Granades;
		GameSettingsManager.GroupToxicGrenade = m_granade[3].m_Granades;
		GameSettingsManager.IndividualExplosiveGrenade = m_granade[4].m_Granades;
		GameSettingsManager.GroupExplosiveGrenade = m_granade[5].m_Granades;
		
		GameSettingsManager.currentIndividualDistractionGrenades = m_granade[0].m_Granades;
		GameSettingsManager.currentGroupDistractionGrenades = m_granade[1].m_Granades;
		GameSettingsManager.currentIndividualToxicGrenades = m_granade[2].m_Granades;
		GameSettingsManager.currentGroupToxicGrenades = m_granade[3].m_Granades;
		GameSettingsManager.currentIndividualExplosiveGrenades = m_granade[4].m_Granades;
		GameSettingsManager.currentGroupExplosiveGrenades = m_granade[5].m_Granades;
	}
	
	/// <summary>
	/// Reads only the base properties and not the current ones. It builds new Granade objects, so
	/// any Granade reference taken earlier stops tracking the counts.
	/// </summary>
	public void LoadSettings()
	{
		if( isInit ) return;
		
		m_HealthPacks = GameSettingsManager.HealthPacks;
		m_StaminaPacks = GameSettingsManager.StaminaPacks;
		m_AdrenalinePacks = GameSettingsManager.AdrenalinePacks;
		
		for(int i = 0; i < 6;i++)
		{
			m_granade[i] = new Granade();
			m_granade[i].type = (CombatItemsType)i;
		}
		
		m_granade[0].m_Granades = GameSettingsManager.IndividualDistractionGrenade;
		m_granade[1].m_Granades = GameSettingsManager.GroupDistractionGrenade;
		m_granade[2].m_Granades = GameSettingsManager.IndividualToxicGrenade;
		m_granade[3].m_Granades = GameSettingsManager.GroupToxicGrenade;
		m_granade[4].m_Granades = GameSettingsManager.IndividualExplosiveGrenade;
		m_granade[5].m_Granades = GameSettingsManager.GroupExplosiveGrenade;
		
		isInit = true;
	}
	
	/// <summary>
	/// Rebuilds the packs and grenades from the given values and sets isInit so LoadSettings will
	/// not overwrite them. Nothing is written to GameSettingsManager until SaveSettings runs.
	/// </summary>
	public void OverrideSettingsFromParse(
		int healthPacks, 
		int staminaPacks, 
		int adrenalinePacks, 
		int individualDistraction, 
		int groupDistraction, 
		int individualToxic, 
		int groupToxic, 
		int individualExplosive, 
		int groupExplosive
		)
	{
		m_HealthPacks = healthPacks;
		m_StaminaPacks = staminaPacks;
		m_AdrenalinePacks = adrenalinePacks;
		
		for(int i = 0; i < 6;i++)
		{
			m_granade[i] = new Granade();
			m_granade[i].type = (CombatItemsType)i;
		}
		
		m_granade[0].m_Granades = individualDistraction;
		m_granade[1].m_Granades = groupDistraction;
		m_granade[2].m_Granades = individualToxic;
		m_granade[3].m_Granades = groupToxic;
		m_granade[4].m_Granades = individualExplosive;
		m_granade[5].m_Granades = groupExplosive;
		
		isInit = true;
	}
}

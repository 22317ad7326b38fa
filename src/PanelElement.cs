/*
 * Describes one UI element of a panel by type, position, entry type and delta time. Its data field
 * holds a typed asset once CreateElement has swapped out the placeholder object.
 */
using System;
using UnityEngine;

public class PanelElement
{
	public enum Type
	{
		InformationBox,
		MessageBox_CONTEXT,
		OptionBox,
		AttackWindow,
		DefendWindow,
		TakeCover,
		CounterAttack,
		FinalBigMessage,
        FinalInfoBox,
        Health_Player,
        Health_Enemy,
		MessageBox_TUTORIAL,
		Pivot_Defense,
		Energy,
		DefenseMessage,
		AttackMessage
	}

	public Type type;
	public float posX;
	public float posY;
	public EntryType entryType;
	public float deltaTime;

	public object data = new object();
	
	/// <summary>
	/// Only MessageBox_CONTEXT, MessageBox_TUTORIAL, OptionBox and FinalBigMessage get an asset;
	/// every other type keeps the placeholder object.
	/// </summary>
	public void CreateElement()
	{
		if(type == Type.MessageBox_CONTEXT)
		{
			data = new MessageBoxCONTEXTAsset();
		}else if(type == Type.OptionBox)
		{
			data = new OptionBoxAsset();
		}else if(type == Type.FinalBigMessage)
		{
			data = new FinalExpresionAsset();
		}else if(type == Type.MessageBox_TUTORIAL)
		{
			data = new MessageBoxCONTEXTAsset();
		}
	}
}

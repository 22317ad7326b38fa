using UnityEngine;
using System;

public static class GuiX 
{
	/**
	 * Wrap start/end Horizontal group calls around a block of code
	 */
	public static Action<Action> Horizontal = delegate (Action horizontalBlockActions) {
		// EndHorizontal runs only when the block returns normally, and an exception skips it.
		GUILayout.BeginHorizontal();
		horizontalBlockActions();
		GUILayout.EndHorizontal();
	};
	
	/**
	 * Wrap start/end Vertical group call around a block of code
	 */
	public static Action<Action> Vertical = delegate (Action verticalBlockActions) {
		GUILayout.BeginVertical();
		verticalBlockActions();
		GUILayout.EndVertical();
	};
	
	/**
	 * Wrap start/end Vertical group call around a block of code
	 * With blockstyle
	 */
	public static Action<GUIStyle, Action> VerticalStyled = delegate (GUIStyle blockStyle, Action verticalBlockActions) {
		// A null style falls back to the unstyled overload.
		if(blockStyle == null) {
			GUILayout.BeginVertical();
		} else {
			GUILayout.BeginVertical(blockStyle);
		}
		verticalBlockActions();
		GUILayout.EndVertical();
	};
}

/*
 * Level range and value range for one skill's bonus curve.
 */
using UnityEngine;

[System.Serializable]
public class ConfigValues{
	[SerializeField]
	public int EndLevel;
	public int StartLevel;
	public float EndValue;
	public float StartValue;
}

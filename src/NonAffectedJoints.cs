/*
 * Serializable pair of a joint Transform and a float effect.
 */
using System;
using UnityEngine;

[Serializable]
public class NonAffectedJoints
{
	public Transform joint;
	public float     effect;
}

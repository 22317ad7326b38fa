/*
 * Serializable settings and working state for one bending segment. The public fields are tuning
 * values that Unity serializes and shows in the inspector. Unity does not serialize the internal
 * fields, so they start at their defaults until set at runtime.
 */
using System;
using UnityEngine;

[Serializable]
public class BendingSegment
{
    public         Transform firstTransform;
    public         Transform lastTransform;
    public         float     bendingMultiplier  = 0.6f;
    public         float     thresholdAngleDifference;
    public         float     maxAngleDifference = 30f;
    public         float     maxBendingAngle    = 80f;
    public         float     responsiveness     = 5f;
    
    
    
    internal       float     angleH;
    internal       float     angleV;        
    internal       Vector3   dirUp;
    internal       Vector3   referenceLookDir;
    internal       Vector3   referenceUpDir;
    internal       int       chainLength;
    /// <summary>
    /// Stays null until assigned at runtime.
    /// </summary>
    internal       Quaternion[] origRotations;        
}

/*
 * Component holding an integer HideSide that is set in the Inspector.
 */
using UnityEngine;

public class HidePlace : MonoBehaviour 
{
	[SerializeField]
	public int	HideSide;

	public HidePlace()
	{
	}
}

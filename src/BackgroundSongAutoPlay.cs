/*
 * On Awake, switches the background song to songId unless it is empty.
 */
using UnityEngine;

public class BackgroundSongAutoPlay : MonoBehaviour
{
	public string songId = string.Empty;
	
	void Awake()
	{
		if (songId.CompareTo(string.Empty) != 0)
			AudioManager.GetInstance().ChangeBackgroundSong(songId);
	}
}

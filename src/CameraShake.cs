using UnityEngine;
using System.Collections;

/// <summary>
/// Shakes the camera it sits on for a moment when a hit lands, then puts it back.
/// </summary>
public class CameraShake : MonoBehaviour
{
	public float m_duration = 0.25f;
	public float m_magnitude = 0.1f;

	private bool m_shaking;
	private Vector3 m_restPosition;

	/// <summary>
	/// A shake asked for during another one is ignored.
	/// </summary>
	public void Shake()
	{
		if (!m_shaking)
			StartCoroutine(ShakeRoutine());
	}

	IEnumerator ShakeRoutine()
	{
		m_shaking = true;
		m_restPosition = transform.localPosition;

		float elapsed = 0f;
		while (elapsed < m_duration)
		{
			transform.localPosition = m_restPosition + new Vector3(Random.Range(-1f, 1f), Random.Range(-1f, 1f), 0f) * m_magnitude;
			elapsed += Time.deltaTime;
			yield return null;
		}

		StopShaking();
	}

	// A camera switched off mid-shake loses its coroutine, so it is put back here.
	void OnDisable()
	{
		if (m_shaking)
			StopShaking();
	}

	private void StopShaking()
	{
		transform.localPosition = m_restPosition;
		m_shaking = false;
	}
}

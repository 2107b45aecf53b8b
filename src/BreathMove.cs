using UnityEngine;

/// <summary>
/// Makes an icon breathe: its scale swells and shrinks around the scale it started with.
/// The login bonus removes it from every icon but the day's.
/// </summary>
public class BreathMove : MonoBehaviour
{
	public float speed = 3f;
	public float range = 0.1f;

	private Vector3 baseScale;
	private float time;

	void Start()
	{
		baseScale = transform.localScale;
	}

	void Update()
	{
		time += Time.deltaTime;
		transform.localScale = baseScale * (1f + range * (float)System.Math.Sin(time * speed));
	}
}

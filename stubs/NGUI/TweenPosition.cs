// Stands in for NGUI 2.x TweenPosition: moves its object's local position from one point to another.
using UnityEngine;

public class TweenPosition : UITweener
{
	public Vector3 from;
	public Vector3 to;

	/// <summary>
	/// Moves go from where it is to pos over duration seconds, reusing its TweenPosition if it has
	/// one.
	/// </summary>
	public static TweenPosition Begin(GameObject go, float duration, Vector3 pos)
	{
		TweenPosition comp = go.GetComponent<TweenPosition>();
		if (comp == null)
		{
			comp = go.AddComponent<TweenPosition>();
		}
		comp.from = go.transform.localPosition;
		comp.to = pos;
		comp.Restart(duration);
		return comp;
	}

	protected override void Sample(float factor)
	{
		transform.localPosition = from * (1f - factor) + to * factor;
	}
}

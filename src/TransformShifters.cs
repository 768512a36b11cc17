/*
 * Components that add a random offset from RangeVector3 ranges to their Transform's position,
 * rotation or scale. On Start, if shiftOnStart is set, Shift runs once, and the component then
 * removes itself if autoDestroyOnshift is also set. Offsets add to the current values, so repeated
 * Shift calls accumulate.
 */
using UnityEngine;

public abstract class TransformShifter : MonoBehaviour
{
	[SerializeField]
	private bool shiftOnStart = true;
	[SerializeField]
	private bool autoDestroyOnshift = true;

	public abstract void Shift();

	protected virtual void Start()
	{
		if(shiftOnStart)
		{
			Shift();
			if(autoDestroyOnshift)
				Destroy(this);
		}
	}
}

public class TransformPositionShifter : TransformShifter
{
	[SerializeField]
	private bool local = true;
	[SerializeField]
	private RangeVector3 range;

	public override void Shift()
	{
		if (local)
		{
			transform.localPosition += range.GetRandom();
		}
		else
		{
			transform.position += range.GetRandom();
		}
	}
}

public class TransformRotationShifter : TransformShifter
{
	[SerializeField]
	private Space space = Space.Self;
	[SerializeField]
	private RangeVector3 range;

	public override void Shift()
	{
		// The random vector is used as Euler angles in degrees, applied in the chosen space.
		transform.Rotate(range.GetRandom(), space);
	}
}

public class TransformScaleShifter : TransformShifter
{
	[SerializeField]
	private bool uniformScaling = true;
	[SerializeField]
	private RangeVector3 range;

	public override void Shift()
	{
		if (uniformScaling)
		{
			// Adds one point between Min and Max, e.g. Min (0.1,0.1,0.1), Max (0.3,0.3,0.3) and t
			// 0.5 add 0.2 on every axis; the result is uniform only if Min and Max are.
			transform.localScale += range.GetRandomPointOnLine();
		}
		else
		{
			transform.localScale += range.GetRandom();
		}
	}
}

public class TransformPRSShifter : TransformShifter
{
	[SerializeField]
	private bool local = true;
	[SerializeField]
	private Space space = Space.Self;
	[SerializeField]
	private bool uniformScaling = true;
	[SerializeField]
	private RangeVector3 positionRange, rotationRange, localScaleRange;

	public override void Shift()
	{
		if (local)
		{
			transform.localPosition += positionRange.GetRandom();
		}
		else
		{
			transform.position += positionRange.GetRandom();
		}
		transform.Rotate(rotationRange.GetRandom(), space);
		if (uniformScaling)
		{
			transform.localScale += localScaleRange.GetRandomPointOnLine();
		}
		else
		{
			transform.localScale += localScaleRange.GetRandom();
		}
	}
}

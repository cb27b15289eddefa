/*
 * Pairs a segment prefab id with the weighted table of obstacle ids used to decorate that segment;
 * the id defaults to empty.
 */
using UnityEngine;

public class SegmentGLD
{
	private PercentGroup<string> _obsticlesPercent;

	private string _id = string.Empty;

	public SegmentGLD ()
	{
	}

	public SegmentGLD(string id)
	{
		_id = id;
	}

	public SegmentGLD(string id, PercentGroup<string> obsticlesPercent)
	{
		_id = id;
		_obsticlesPercent = obsticlesPercent;
	}

	public string Id {
		get {
			return _id;
		}
		set  {
			_id = value;
		}
	}

	public void SetObsticlesPercent(PercentGroup<string> vals)
	{
		_obsticlesPercent = vals;
	}

	public string GetRandomObsticle()
	{
		// Needs a table from the two-argument constructor or SetObsticlesPercent. The result is
		// null when the draw lands on a null entry.
		return _obsticlesPercent.GetRandom();
	}

	public override string ToString ()
	{
		return string.Format ("[SegmentGLD: Id={0}]", Id);
	}


}

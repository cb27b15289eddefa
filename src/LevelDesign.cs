/*
 * Tuning for one level: a movement speed, 5.5 unless set, and a weighted table of segment designs
 * that GetRandomtSegment draws from through PercentGroup. The insertion order of AddSegmentPercent
 * calls sets which draw range each segment takes.
 */
using UnityEngine;

public class LevelDesign
{
	#region Private memebers
	
	private PercentGroup<SegmentGLD> _segmentsPercent;
	
	private float _speed = 5.5f;
	
	#endregion
	
	public LevelDesign ()
	{
		_segmentsPercent = new PercentGroup<SegmentGLD>();
	}
	
	public void AddSegmentPercent(int percent, SegmentGLD segment)
	{
		_segmentsPercent.AddPercent(percent, segment);
	}
	
	public SegmentGLD GetRandomtSegment()
	{
		return _segmentsPercent.GetRandom();
	}
	
	#region Public propertyes
	
	public float Speed
	{
		get {
			return _speed;
		}
		set  {
			_speed = value;
		}
	}
	
	#endregion
}

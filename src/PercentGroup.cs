/*
 * Weighted picker that keeps entries in insertion order, with integer weights read as shares out
 * of 100.
 */
using UnityEngine;
using System.Collections.Generic;

public class PercentGroup<T> where T : class
{
	#region Private members
	
	private LinkedList<KeyValuePair<int, T>> _percents;

	#endregion
	
	public PercentGroup ()
	{
		_percents = new LinkedList<KeyValuePair<int, T>>();
	}

	public void AddPercent(int percent, T val)
	{
		_percents.AddLast(new KeyValuePair<int, T>(percent, val));
	}

	public T GetRandom()
	{
		// Draws 0–99 and returns the first entry whose running total exceeds the draw. For
		// example, with weights 10, 50 and 40, a draw of 35 skips the first entry (total 10) and
		// returns the second (total 60). A draw at or past the full total returns null.
		int randomNum = UnityEngine.Random.Range(0, 100);
		int offset = 0;
		foreach ( KeyValuePair<int, T> pair in _percents )
		{
			offset += pair.Key;
			if ( randomNum < offset )
			{
				return pair.Value;
			}
		}

		// we shouldn'y be here
		return null;
	}
}

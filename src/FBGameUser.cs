using UnityEngine;
using System;

[Serializable]
public class FBGameUser : IComparable<FBGameUser> {

	public string playerId;
	public string playerName;
	public int score;
	public bool isPlaying;

	/// <summary>
	/// Higher scores sort first; equal scores compare as 0.
	/// </summary>
	public int CompareTo(FBGameUser other)
	{
		return other.score.CompareTo(score);
	}
}

using UnityEngine;
using System;

[Serializable]
public class FBGameUser : IComparable<FBGameUser> {

	public string playerId;
	public string playerName;
	public int score;
	public bool isPlaying;

	/// <summary>
	/// Higher scores sort first; never returns 0, so equal scores keep no fixed order.
	/// </summary>
	public int CompareTo(FBGameUser other)
	{
		return (other.score>score) ? 1 : -1;
	}
}

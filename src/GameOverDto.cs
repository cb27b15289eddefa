/*
 * Network message carrying a final score, written as a four-byte little-endian int and read back
 * the same way.
 */
using System.IO;
using UnityEngine;

public class GameOverDto : BaseDto
{
	public int score;
	
	public GameOverDto() : base() {}
	
	protected override void DoSerialize (BinaryWriter writer)
	{
		writer.Write (score);
	}
	
	protected override void DoDesserialize (BinaryReader reader)
	{
		score = reader.ReadInt32 ();
	}
}

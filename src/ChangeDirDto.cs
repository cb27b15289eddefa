/*
 * Network message carrying one direction value, written and read back as exactly one byte.
 */
using System.IO;
using UnityEngine;

public class ChangeDirDto : BaseDto
{
	public byte dir;

	public  ChangeDirDto() : base() {}

	protected override void DoSerialize (BinaryWriter writer)
	{
		writer.Write (dir);
	}

	protected override void DoDesserialize (BinaryReader reader)
	{
		dir = reader.ReadByte ();
	}
}

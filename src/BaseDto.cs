using System;
using System.IO;

/// <summary>
/// A match message: one type byte, then the message's own fields.
/// </summary>
public class BaseDto
{
	private static readonly Type[] TYPES = { typeof(ChangeDirDto), typeof(DieDto), typeof(GameOverDto) };

	public BaseDto() {}

	public byte[] Serialize ()
	{
		MemoryStream stream = new MemoryStream();
		BinaryWriter writer = new BinaryWriter(stream);
		writer.Write((byte)Array.IndexOf(TYPES, GetType()));
		DoSerialize(writer);
		writer.Flush();
		return stream.ToArray();
	}

	/// <summary>
	/// The message of the type its first byte names.
	/// </summary>
	public static BaseDto Deserialize (byte[] data)
	{
		BinaryReader reader = new BinaryReader(new MemoryStream(data));
		BaseDto dto = (BaseDto)Activator.CreateInstance(TYPES[reader.ReadByte()]);
		dto.DoDesserialize(reader);
		return dto;
	}

	protected virtual void DoSerialize (BinaryWriter writer) {}

	protected virtual void DoDesserialize (BinaryReader reader) {}
}

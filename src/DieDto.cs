/*
 * Message type that adds no fields and overrides no serialization of BaseDto.
 */
using UnityEngine;

public class DieDto : BaseDto
{
	public DieDto() : base() {}
}

/*
 * Lists six blend modes numbered from zero, beside an empty internal class.
 */
using UnityEngine;

public enum BlendMode{
	Copy = 0,
	Multiply,
	MultiplyDouble,
	Add,
	AddSmoooth,
	Blend
}

internal class BlendLibary {
}

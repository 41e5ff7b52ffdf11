/*
 * Interface for reusable cell data with an index, plus frame rate modes.
 */
using UnityEngine;
using System;

public interface IReuseCellData
{
	int Index { get; set; }
}

public enum FrameRateType
{
	FixedTime			= 1,
	DeltaTime			= 2,
}

/*
 * Holds enums and an interface used across the program, each hidden from COM.
 */
using System.Runtime.InteropServices;

namespace EdtAnalyzer
{
	[ComVisible(false)]
	public enum BackgroundModes 
	{
		Moving,
		Custom,
		Startup
	}

	[ComVisible(false)]
	public enum WhereToShowEnum 
	{
		OnEegPane = 1, 
		OnEventList = 2,
		OnEventPane = 4,
		OnBalloon = 8,
		/// <summary>
		/// WhereToShowEnum values are bit flags, so Everywhere is 15; OverrideFilters (128) lies
		/// outside it and is added separately.
		/// </summary>
		Everywhere = OnEegPane | OnEventList | OnEventPane | OnBalloon,
		OverrideFilters = 128
	}

	[ComVisible(false)]
	public enum Orientation
	{
		Undefined,
		Up,
		Down
	}

	[ComVisible(false)]
	public interface IScan
	{
		ulong Scan { get; }
	}

	[ComVisible(false)]
	public enum PlayModes
	{
		Step = 0,
		Whole = 1,
		StepSelections = 2,
		WholeSelections = 3,
	}

}

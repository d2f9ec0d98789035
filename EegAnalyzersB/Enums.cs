using System;

namespace EegAnalyzersB
{
	/// <summary>
	/// Run state of an analyzer. The plug-ins use two vocabularies; a pair of names for one
	/// state shares its value.
	/// </summary>
	public enum RunAnalyzerState
	{
		Stopped = 0,
		IDLE = 0,
		Running = 1,
		Analyzing = 1,
		PLAY = 1
	}

	public enum RunAnalyzerMode
	{
		Analysis = 0,
		COMMON = 0
	}

	/// <summary>
	/// What the host plays: the whole exam or the selections only.
	/// </summary>
	public enum FeedModes : short
	{
		all = 0,
		selections = 1
	}

	public enum OptionsDialogMode
	{
		Profiles,
		WINDOWS
	}

	public enum ContextMenuType
	{
		None,
		Created,
		Deleted
	}
}

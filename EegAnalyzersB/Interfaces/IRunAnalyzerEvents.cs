using System;
using System.Runtime.InteropServices;

namespace EegAnalyzersB.Interfaces
{
	/// <summary>
	/// Callbacks from an analyzer to the host program (the COM event source of the analyzers).
	/// </summary>
	[ComVisible(true)]
	[InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
	public interface IRunAnalyzerEvents
	{
		/// <summary>
		/// The host calls these through IDispatch, so their names and parameters form the contract
		/// with it.
		/// </summary>
		void OnGetExamTechInfo(out string examTechInfoXmlString);
		void OnGetExamPatientInfo(out string examPatientInfoXmlString);
		void OnGetPatientInfo(out string patientInfoXmlString);
		/// <summary>
		/// feedMode is a short, the underlying type of FeedModes.
		/// </summary>
		void OnStartPlay(int nEpoch, short feedMode);
		void OnStopPlay();
		void OnReadyForFeed();
		/// <summary>
		/// Positions are unsigned scan numbers.
		/// </summary>
		void OnGotoScan(uint scan);
		/// <summary>
		/// The position comes back both as a scan and as milliseconds.
		/// </summary>
		void OnGetPosition(out uint scan, out double timeMsec);
		void OnSetEventsToFeed(string eventTypes);
		void OnGiveFocusToClient();
		void OnSetActionsList(string actions);
		void OnEegEventDetected(string eventXml);
		void OnEegEventsDelete(string eventTypes, uint scanFrom, uint scanTo);
		void OnGetNextEegEventReset(string eventTypes, uint scanFrom, uint scanTo);
		void OnGetNextEegEvent(out string eventStringXml);
		void OnGetSelectionScans(out string selectionScansStr);
		void OnSetSelectionScans(string selectionScansStr);
		void OnSetupClient(string setupStr);
	}

	/// <summary>
	/// Each delegate mirrors the interface method of the same name, parameter for parameter.
	/// ComVisible(false) keeps them out of what COM sees.
	/// </summary>
	[ComVisible(false)] public delegate void OnGetExamTechInfoDelegate(out string examTechInfoXmlString);
	[ComVisible(false)] public delegate void OnGetExamPatientInfoDelegate(out string examPatientInfoXmlString);
	[ComVisible(false)] public delegate void OnGetPatientInfoDelegate(out string patientInfoXmlString);
	[ComVisible(false)] public delegate void OnStartPlayDelegate(int nEpoch, short feedMode);
	[ComVisible(false)] public delegate void OnStopPlayDelegate();
	[ComVisible(false)] public delegate void OnReadyForFeedDelegate();
	[ComVisible(false)] public delegate void OnGotoScanDelegate(uint scan);
	[ComVisible(false)] public delegate void OnGetPositionDelegate(out uint scan, out double timeMsec);
	[ComVisible(false)] public delegate void OnSetEventsToFeedDelegate(string eventTypes);
	[ComVisible(false)] public delegate void OnGiveFocusToClientDelegate();
	[ComVisible(false)] public delegate void OnSetActionsListDelegate(string actions);
	[ComVisible(false)] public delegate void OnEegEventDetectedDelegate(string eventXml);
	[ComVisible(false)] public delegate void OnEegEventsDeleteDelegate(string eventTypes, uint scanFrom, uint scanTo);
	[ComVisible(false)] public delegate void OnGetNextEegEventResetDelegate(string eventTypes, uint scanFrom, uint scanTo);
	[ComVisible(false)] public delegate void OnGetNextEegEventDelegate(out string eventStringXml);
	[ComVisible(false)] public delegate void OnGetSelectionScansDelegate(out string selectionScansStr);
	[ComVisible(false)] public delegate void OnSetSelectionScansDelegate(string selectionScansStr);
	[ComVisible(false)] public delegate void OnSetupClientDelegate(string setupStr);
}

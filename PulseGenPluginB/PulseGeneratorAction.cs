/*
 * Adapts a pulse generator to the FenreLin.BData.Action lifecycle. Setup wraps the settings in a
 * PulseGenerator, opens a fresh log file and initializes the generator. Perform restarts
 * generation on each event, and Terminate stops it and closes the log. Log events from the
 * generator's state go to the same file, and the path chosen in Setup is written back into the
 * shared settings for Terminate to read.
 */
using System;
using System.IO;
using System.Windows.Forms;
using FenreLin.BData;
using System.Xml.Serialization;

namespace PulseGenPluginB
{
	public class PulseGeneratorAction : FenreLin.BData.Action
	{
		// === Public interface ==
		private PulseGeneratorSettings m_Settings = new PulseGeneratorSettings();

		public PulseGeneratorSettings Settings 
		{
			get {return m_Settings;}
			set {m_Settings = value;}
		}

		public PulseGeneratorAction()
		{
		}
		
		public PulseGeneratorAction(string typeName, PulseGeneratorSettings pgs) 
		{
			this.TypeName = typeName;
			this.Settings = pgs;
		}

		public override FenreLin.BData.Action CreateCopy() 
		{
			// The copy gets its own settings objects, so editing one action leaves the other
			// unchanged; a null Settings stays null.
			PulseGeneratorAction pga = new PulseGeneratorAction(
				this.TypeName, 
				this.Settings != null ? this.Settings.CreateCopy() : null);
			pga.Selected = this.Selected;
			return pga;
		}

		public override bool SettingsEdit()
		{
			// With no settings there is nothing to edit, so false is returned, as for a cancelled
			// dialog.
			if(this.Settings == null) return false;
			else return this.Settings.Edit();
		}

		public override void Setup(string examFileName) 
		{
			m_PulseGenerator = new PulseGenerator();
			m_PulseGenerator.Settings = Settings;
			// The handler writes through m_Log, which stays null if opening the file below fails,
			// so such messages are then dropped.
			m_PulseGenerator.State.LogEvent +=new LogEventHandler(State_LogEvent);
			try
			{
				// With an exam file, only the file name of LogPath (LOG_FILE_NAME if it has none) is
				// kept and it is placed in the exam file's directory. With an empty exam name, the
				// configured path is used as is.
				string name = Path.GetFileName(m_PulseGenerator.Settings.LogSettings.LogPath);
				// For example, LogPath "logs\gen.log" with exam "C:\exams\a.exm" gives
				// "C:\exams\gen.log".
				string path = (examFileName != "") ? Path.Combine(Path.GetDirectoryName(examFileName), (name != "") ? name : LOG_FILE_NAME) : m_PulseGenerator.Settings.LogSettings.LogPath;
				if(path == "")path = Path.Combine(Path.GetDirectoryName(Application.ExecutablePath), LOG_FILE_NAME);
				// Settings is the same object the action holds, so the resolved path replaces the
				// action's own LogPath and is what Terminate later reads.
				m_PulseGenerator.Settings.LogSettings.LogPath = path;
				// Any earlier log at that path is removed so each setup starts empty; any failure
				// in this block leaves logging off while initialization still runs.
				if(File.Exists(path))File.Delete(path);
				m_Log = new StreamWriter(path);
			}
			catch
			{
			}
			m_PulseGenerator.Initialize();
		}

		public override void WriteLog(string logMessage, bool includeTime) 
		{
			if(includeTime)logMessage += " at " + DateTime.Now.ToLongTimeString();
			if(m_Log != null) 
			{
				m_Log.WriteLine(logMessage);
				m_Log.Flush();
			}
		}
	
	
		public override bool Perform(DataEvent ev, INode iNode) 
		{
			if(m_PulseGenerator == null || m_PulseGenerator.State == null)return false;
			// A running generation is stopped first so each event restarts it; the result is what
			// StartGeneration reports.
			if(m_PulseGenerator.State.State == GenerationState.Generating) 
			{
				m_PulseGenerator.StopGeneration();
			}
			return m_PulseGenerator.StartGeneration();
		}

		public override void Terminate() 
		{
			if(m_PulseGenerator == null || m_PulseGenerator.State == null)return;
			if(m_PulseGenerator.State.State == GenerationState.Generating) 
			{
				m_PulseGenerator.StopGeneration();
			}
			if(m_Log != null) 
			{
				m_Log.Close();
				m_Log = null;
				string filename = m_PulseGenerator.Settings.LogSettings.LogPath;
				FileInfo fi = new FileInfo(filename);
				// A log that received no messages is deleted, so only runs that wrote something
				// keep a file.
				if(fi.Length == 0)File.Delete(filename);
			}
		}

		// == Private part ==
		private PulseGenerator m_PulseGenerator;
		private StreamWriter m_Log;
		private const string LOG_FILE_NAME = "PulseGenerator.log";

		private void State_LogEvent(string type, string text, bool timeIncluded)
		{
			// The flag is inverted: the time is appended only when the message does not already
			// carry one.
			WriteLog(text, !timeIncluded);
		}

	}
}

using System;
using System.Collections.Generic;
using System.Reflection;
using System.Reflection.Emit;
using System.Windows.Forms;
using EegAnalyzersB;
using EegAnalyzersB.Interfaces;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
	/// <summary>
	/// Opens an analyzer behind its trial check: by reflection, exactly the steps that its
	/// OpenAnalyzer takes after the check, and no more.
	/// </summary>
	public static class BehindTrial
	{
		private const BindingFlags Private = BindingFlags.Instance | BindingFlags.NonPublic;

		public static int OpenEdt(EdtAnalyzer.EdtAnalyzer analyzer, int hWnd, int mode)
		{
			string configPath = (string)Get(analyzer, "m_configPath");
			EdtAnalyzer.EdtSettings settings = EdtAnalyzer.EdtSettings.Load(configPath);
			if (settings == null)
				settings = EdtAnalyzer.EdtSettings.CreateDefault();
			Set(analyzer, "m_edtSettings", settings);
			EdtAnalyzer.EdtForm form = new EdtAnalyzer.EdtForm(analyzer);
			Set(analyzer, "m_edtForm", form);
			Set(analyzer, "m_mainForm", form);
			Set(analyzer, "m_screenEegPanel", form.EegPanel);
			form.Analyzer = analyzer;
			if (Get(analyzer, "OnSetActionsList") != null)
				((IRunAnalyzerEvents)analyzer).OnSetActionsList("Run Spike and Seizure detection,WholeExam;Step Spike and Seizure detection,Selections,WholeExam");
			if (Get(analyzer, "OnGetExamTechInfo") != null)
			{
				string examTechInfoXml;
				((IRunAnalyzerEvents)analyzer).OnGetExamTechInfo(out examTechInfoXml);
				if (analyzer.SetExamTechInfo(examTechInfoXml) == 1)
				{
					Call(analyzer, "CreateExamComponent");
					Call(analyzer, "SetupDataGraph");
					Call(analyzer, "Reset");
				}
			}
			return BaseOpenAnalyzer(analyzer, hWnd, mode);
		}

		public static int OpenFft(FftAnalyzerB.FftAnalyzer analyzer, int hWnd, int mode)
		{
			if (Get(analyzer, "OnGetExamTechInfo") != null)
			{
				string examTechInfoXml;
				((IRunAnalyzerEvents)analyzer).OnGetExamTechInfo(out examTechInfoXml);
				analyzer.SetExamTechInfo(examTechInfoXml);
			}
			FftAnalyzerB.FftForm form = new FftAnalyzerB.FftForm(analyzer);
			Set(analyzer, "m_form", form);
			Set(analyzer, "m_mainForm", form);
			form.Analyzer = analyzer;
			Set(analyzer, "m_outputPanel", form.FftPanel);

			StatusBarPanel statusBarPanelFmin = new StatusBarPanel();
			Set(analyzer, "statusBarPanelFmin", statusBarPanelFmin);
			statusBarPanelFmin.BeginInit();
			analyzer.RunToolbar.StatusBar.Panels.Add(statusBarPanelFmin);
			statusBarPanelFmin.Alignment = HorizontalAlignment.Right;
			statusBarPanelFmin.AutoSize = StatusBarPanelAutoSize.None;
			statusBarPanelFmin.Text = "Fmin";
			statusBarPanelFmin.ToolTipText = "Minimum frequency";
			statusBarPanelFmin.Width = 68;
			statusBarPanelFmin.EndInit();
			analyzer.RunToolbar.StatusBar.Left -= statusBarPanelFmin.Width;
			analyzer.RunToolbar.StatusBar.Width += statusBarPanelFmin.Width;

			string pathXml = System.IO.Path.Combine(System.IO.Path.GetDirectoryName(Application.ExecutablePath), "FftOptions.xml");
			analyzer.FftSettings = analyzer.LoadSettings(pathXml);
			if (Get(analyzer, "OnSetActionsList") != null)
				((IRunAnalyzerEvents)analyzer).OnSetActionsList("Run FFT,WholeExam;Selections,WholeExam");
			return BaseOpenAnalyzer(analyzer, hWnd, mode);
		}

		internal static object Get(object o, string name)
		{
			return o.GetType().GetField(name, Private).GetValue(o);
		}

		internal static void Set(object o, string name, object value)
		{
			FieldInfo field = null;
			for (Type t = o.GetType(); field == null; t = t.BaseType)
				field = t.GetField(name, Private);
			field.SetValue(o, value);
		}

		internal static void Call(object o, string name, params object[] args)
		{
			o.GetType().GetMethod(name, Private).Invoke(o, args);
		}

		/// <summary>
		/// EegAnalyzer.OpenAnalyzer called without virtual dispatch, as base.OpenAnalyzer is.
		/// </summary>
		private static int BaseOpenAnalyzer(EegAnalyzer analyzer, int hWnd, int mode)
		{
			DynamicMethod method = new DynamicMethod("BaseOpenAnalyzer", typeof(int),
				new Type[] {typeof(EegAnalyzer), typeof(int), typeof(int)}, typeof(EegAnalyzer));
			ILGenerator il = method.GetILGenerator();
			il.Emit(OpCodes.Ldarg_0);
			il.Emit(OpCodes.Ldarg_1);
			il.Emit(OpCodes.Ldarg_2);
			il.Emit(OpCodes.Call, typeof(EegAnalyzer).GetMethod("OpenAnalyzer"));
			il.Emit(OpCodes.Ret);
			return (int)method.Invoke(null, new object[] {analyzer, hWnd, mode});
		}
	}

	/// <summary>
	/// Runs an action and answers each modal dialog it shows (an open one would hang the run);
	/// returns the message box texts, which Mono's message box keeps in msgbox_text.
	/// </summary>
	public static class ModalDialogs
	{
		public static List<string> Answer(System.Action action, DialogResult answer)
		{
			List<string> messages = new List<string>();
			using (Timer timer = new Timer())
			{
				timer.Interval = 100;
				timer.Tick += delegate
				{
					foreach (Form open in Application.OpenForms)
					{
						if (open.Modal)
						{
							FieldInfo text = open.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance);
							messages.Add(text == null ? open.Text : (string)text.GetValue(open));
							open.DialogResult = answer;
							return;
						}
					}
				};
				timer.Start();
				action();
			}
			return messages;
		}
	}
}

using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using EdtAnalyzer;
using EegAnalyzersB;
using Host;
using Xunit;

namespace Tests
{
	/// <summary>
	/// The Setup dialogs, driven as a user drives them: the dialog runs modal, and a timer
	/// handles each form that opens.
	/// </summary>
	public class OptionsTests : IDisposable
	{
		/// <summary>
		/// Deleting this file before and after each test means every test starts with only the
		/// "default" profile.
		/// </summary>
		private static readonly string s_configPath = EegAnalyzer.GetApplicationDirectory() + "edt.config.xml";

		public OptionsTests()
		{
			File.Delete(s_configPath);
		}

		public void Dispose()
		{
			File.Delete(s_configPath);
		}

		/// <summary>
		/// Runs open() while a timer hands each modal form that opens to onForm, once, and closes it
		/// with Cancel if it is left open then. Message boxes are closed; their captions are
		/// returned. A timer does not tick inside its own tick, so each onForm gets a new one for
		/// the forms it opens.
		/// </summary>
		private static List<string> WhileModal(System.Action open, Action<Form> onForm)
		{
			List<string> messages = new List<string>();
			HashSet<Form> seen = new HashSet<Form>();
			Exception error = null;
			EventHandler tick = null;
			tick = delegate
			{
				foreach (Form form in Application.OpenForms.Cast<Form>().ToArray())
				{
					// seen.Add is false for a form already handled, so each form is handed over
					// once even though it stays open across ticks.
					if (!form.Visible || !form.Modal || !seen.Add(form))
						continue;
					// Message boxes are known only by their type's name. Their caption is recorded
					// and they are closed unread.
					if (form.GetType().Name.Contains("MessageBox"))
					{
						messages.Add(form.Text);
						form.Close();
						continue;
					}
					// While onForm runs a form's nested modal loop, this tick cannot fire again.
					// The inner timer handles the forms opened meanwhile and stops when onForm
					// returns.
					using (Timer inner = StartTimer(tick))
					{
						try
						{
							onForm(form);
						}
						catch (Exception e)
						{
							// Only the first error is kept. It is thrown after open() returns, so
							// a failed assert inside a dialog still fails the test.
							error = error ?? e;
						}
					}
					// A form left open is given Cancel so its modal loop ends and open() can
					// return.
					if (form.Visible && form.DialogResult == DialogResult.None)
						form.DialogResult = DialogResult.Cancel;
				}
			};
			using (Timer timer = StartTimer(tick))
				open();
			if (error != null)
				throw new Exception("While the dialog was open", error);
			return messages;
		}

		private static Timer StartTimer(EventHandler tick)
		{
			Timer timer = new Timer();
			timer.Interval = 50;
			timer.Tick += tick;
			timer.Start();
			return timer;
		}

		private static T Find<T>(Control parent, string name) where T : Control
		{
			// The search goes through nested controls and throws when the name is not found.
			return (T)parent.Controls.Find(name, true)[0];
		}

		private static void Click(Control parent, string name)
		{
			Find<Button>(parent, name).PerformClick();
		}

		/// <summary>
		/// Selects the node, which shows its page, and returns the page.
		/// </summary>
		private static Control Select(OptionsDialog dlg, params int[] path)
		{
			TreeNodeCollection nodes = dlg.TreeView.Nodes;
			TreeNode node = null;
			foreach (int i in path)
			{
				node = nodes[i];
				nodes = node.Nodes;
			}
			// Setting SelectedNode is what shows the page, and the page is the node's Tag.
			dlg.TreeView.SelectedNode = node;
			return node.Tag as Control;
		}

		private static void Menu(OptionsDialog dlg, string item)
		{
			dlg.TreeView.ContextMenuStrip.Items[item].PerformClick();
		}

		/// <summary>
		/// Edits the node's label as a user types it in the tree.
		/// </summary>
		private static void Rename(OptionsDialog dlg, TreeNode node, string label)
		{
			// BeginEdit adds the label box to the tree. EndEdit(false) commits its text, as
			// pressing Enter does.
			node.BeginEdit();
			dlg.TreeView.Controls.OfType<TextBox>().Single().Text = label;
			node.EndEdit(false);
		}

		private static EdtAnalyzer.EdtAnalyzer OpenEdt(out ExamHost host)
		{
			EdtAnalyzer.EdtAnalyzer analyzer = new EdtAnalyzer.EdtAnalyzer();
			host = new ExamHost(analyzer, EdtAnalyzerTests.SpikeExam(30));
			Assert.Equal(1, BehindTrial.OpenEdt(analyzer, 0, 0));
			return analyzer;
		}

		private static EdtProfile Live(EdtAnalyzer.EdtAnalyzer analyzer)
		{
			return analyzer.EdtSettings.GetCurrentProfile();
		}

		[Fact]
		public void SetupSavesANewProfileThatTheNextRunUses()
		{
			ExamHost host;
			EdtAnalyzer.EdtAnalyzer analyzer = OpenEdt(out host);
			List<string> branches = new List<string>();
			WhileModal(analyzer.SetupClick, delegate(Form form)
			{
				OptionsDialog dlg = (OptionsDialog)form;
				foreach (TreeNode node in dlg.TreeView.Nodes)
					branches.Add(node.Text);
				Click(dlg, "buttonProfiles");
				// The branch indexes follow the order checked below: 0 Wave Settings, 1
				// Background, 3 Spikes, 4 Seizures, 5 Actions.
				Control page = Select(dlg, 0, 0);
				Find<TextBox>(page, "textBoxMinUV").Text = "500";
				Find<TextBox>(page, "textBoxMaxUV").Text = "900";
				page = Select(dlg, 1, 0);
				// The calculated option is stored as BackgroundModes.Startup.
				Find<RadioButton>(page, "CalculatedOnesRadioButton").Checked = true;
				Find<TextBox>(page, "BgLengthSec").Text = "12";
				Find<TextBox>(dlg, "textBoxName").Text = "High";
				// Add makes "High" from the values now shown and makes it the current profile.
				Click(dlg, "buttonAdd");
				// Edits after Add reach the profile through OK.
				Select(dlg, 3);
				// New appends "Type1" after the existing spike type. Deleting child 0 then leaves
				// only "Type1".
				Menu(dlg, "menuItemNew");
				Select(dlg, 3, 0);
				Menu(dlg, "menuItemDelete");
				Find<CheckBox>(Select(dlg, 5, 0), "checkBoxBeep").Checked = true;
				Click(dlg, "buttonOK");
			});
			analyzer.CloseAnalyzer();
			Assert.Equal(new string[] {"Wave Settings", "Background", "Headmap Settings", "Spikes", "Seizures", "Actions"}, branches);

			Assert.Contains("<CurrentProfileName>High</CurrentProfileName>", File.ReadAllText(s_configPath));
			EdtSettings saved = EdtSettings.Load(s_configPath);
			Assert.Equal(new string[] {"default", "High"}, saved.m_profiles.Select(p => p.m_name));
			EdtProfile high = saved.GetProfileByName("High");
			Assert.Equal(500, high.m_thresholdSettingsUV.min);
			Assert.Equal(BackgroundModes.Startup, high.m_bgSettings.bgMode);
			Assert.Equal(12, high.m_bgSettings.bgLengthSec);
			Assert.Equal(new string[] {"Type1"}, high.m_spikes.Select(sp => sp.name));
			// The new profile's actions are its own: a Beep ticked for waves leaves "default" as it was.
			Assert.True(high.Reactions[0].Actions.OfType<BeepAction>().Single().Selected);
			// The new profile's actions do not share objects with "default".
			Assert.False(saved.GetProfileByName("default").Reactions[0].Actions.OfType<BeepAction>().Single().Selected);

			analyzer = OpenEdt(out host);
			analyzer.StartPlayClick();
			ChannelEdtArray channels = ((EdtFilter)analyzer.ExamComponent.Analyzer.Filter).ChannelEdtArray;
			// The next run's threshold falls within the new profile's 500..900 uV.
			Assert.InRange(channels[0].MainWaveTrain.WaveFinder.ThresholdUV, 500, 900);
			analyzer.CloseAnalyzer();
		}

		[Fact]
		public void CalculateBackgroundTakesTheSpanTypedOnItsPage()
		{
			ExamHost host;
			EdtAnalyzer.EdtAnalyzer analyzer = OpenEdt(out host);
			// Custom mode makes the page use the span typed on it.
			Live(analyzer).m_bgSettings.bgMode = BackgroundModes.Custom;
			string from = null;
			// With no selection the typed span is offered; the offer is closed unanswered.
			List<string> messages = WhileModal(analyzer.SetupClick, delegate(Form form)
			{
				Control page = Select((OptionsDialog)form, 1, 0);
				Find<TextBox>(page, "textBoxBgFromSec").Text = "5";
				Find<TextBox>(page, "textBoxBgToSec").Text = "15";
				Click(page, "buttonCalculateBackground");
				from = Find<TextBox>(page, "textBoxBgFromSec").Text;
				Click(form, "buttonCancel");
			});
			Assert.Single(messages);
			Assert.Equal("5", from);
			// The live profile holds the typed end of 15 s even though the dialog was cancelled.
			Assert.Equal(15u, Live(analyzer).m_bgSettings.bgEndSec);
			analyzer.CloseAnalyzer();
		}

		[Fact]
		public void ProfilesAreAddedRenamedSelectedAndRemovedInTheCopyOnly()
		{
			ExamHost host;
			EdtAnalyzer.EdtAnalyzer analyzer = OpenEdt(out host);
			WhileModal(analyzer.SetupClick, delegate(Form form)
			{
				OptionsDialog dlg = (OptionsDialog)form;
				ListBox list = Find<ListBox>(dlg, "listBoxProfiles");
				TextBox name = Find<TextBox>(dlg, "textBoxName");
				TextBox min = Find<TextBox>(Select(dlg, 0, 0), "textBoxMinUV");
				Click(dlg, "buttonProfiles");
				// Add needs a new name, and Remove needs more than one profile.
				Assert.False(Find<Button>(dlg, "buttonAdd").Enabled);
				Assert.False(Find<Button>(dlg, "buttonRemove").Enabled);
				min.Text = "70";
				name.Text = "B";
				Click(dlg, "buttonAdd");
				name.Text = "C";
				// Rename changes the current profile, "B", to "C".
				Click(dlg, "buttonRename");
				Assert.Equal(new object[] {"default", "C"}, list.Items.Cast<object>());
				Assert.Equal("C", analyzer.EdtSettingsCopy.GetCurrentProfile().m_name);

				list.SelectedItem = "default";
				Assert.Equal("default", dlg.ProfileName);
				// Selecting "default" shows its own minimum of 50, not the 70 typed for "C".
				Assert.Equal("50", Find<TextBox>(Select(dlg, 0, 0), "textBoxMinUV").Text);
				Click(dlg, "buttonRemove");
				Assert.Equal(new object[] {"C"}, list.Items.Cast<object>());
				// Removing the shown profile shows the remaining one, with its 70.
				Assert.Equal("70", Find<TextBox>(dlg.TreeView.SelectedNode.Tag as Control, "textBoxMinUV").Text);
				// The last profile cannot be removed.
				Assert.False(Find<Button>(dlg, "buttonRemove").Enabled);
				Click(dlg, "buttonCancel");
			});
			// Cancel leaves the live settings with their one profile and writes no file.
			Assert.Equal("default", Live(analyzer).m_name);
			Assert.Single(analyzer.EdtSettings.m_profiles);
			Assert.False(File.Exists(s_configPath));
			analyzer.CloseAnalyzer();
		}

		[Fact]
		public void TextThatIsNoNumberKeepsTheDialogOpenAndTheProfileAsItWas()
		{
			ExamHost host;
			EdtAnalyzer.EdtAnalyzer analyzer = OpenEdt(out host);
			List<string> messages = WhileModal(analyzer.SetupClick, delegate(Form form)
			{
				OptionsDialog dlg = (OptionsDialog)form;
				TextBox step = Find<TextBox>(Select(dlg, 0, 1), "textBoxStepSec");
				// "one" is no number, so OK shows a message and the dialog stays open.
				step.Text = "one";
				Click(dlg, "buttonOK");
				Assert.Equal(DialogResult.None, dlg.DialogResult);
				Assert.True(dlg.Visible);
				// A failed Add adds nothing and keeps the shown profile, which the corrected OK saves.
				Click(dlg, "buttonProfiles");
				Find<TextBox>(dlg, "textBoxName").Text = "Bad";
				// Add reads the same page, so it fails too and leaves "default" shown.
				Click(dlg, "buttonAdd");
				Assert.Equal("default", dlg.ProfileName);
				step.Text = "2";
				Click(dlg, "buttonOK");
			});
			// Each failure shows one box captioned "Setup".
			Assert.Equal(new string[] {"Setup", "Setup"}, messages);
			Assert.Equal(2, Live(analyzer).m_wtSettings.stepSec);
			Assert.Equal(new string[] {"default"}, EdtSettings.Load(s_configPath).m_profiles.Select(p => p.m_name));
			analyzer.CloseAnalyzer();
		}

		[Fact]
		public void SpikeAndSeizureTypesAreAddedUpToTheLimitDeletedAndRenamed()
		{
			ExamHost host;
			EdtAnalyzer.EdtAnalyzer analyzer = OpenEdt(out host);
			WhileModal(analyzer.SetupClick, delegate(Form form)
			{
				OptionsDialog dlg = (OptionsDialog)form;
				ToolStripItem newItem = dlg.TreeView.ContextMenuStrip.Items["menuItemNew"];
				ToolStripItem deleteItem = dlg.TreeView.ContextMenuStrip.Items["menuItemDelete"];
				Select(dlg, 3);
				Assert.False(deleteItem.Enabled);
				((IOptionsModifiable)dlg.TreeView.Nodes[4].Tag).MaxLimit = 2;
				// Seizures already holds one type, so a single New reaches the limit of 2 and
				// disables New.
				Select(dlg, 4);
				Menu(dlg, "menuItemNew");
				Assert.Equal("Type1", dlg.TreeView.SelectedNode.Text);
				Assert.False(newItem.Enabled);
				Select(dlg, 4);
				Assert.False(newItem.Enabled);
				Select(dlg, 4, 0);
				Assert.True(deleteItem.Enabled);
				Assert.False(newItem.Enabled);
				Menu(dlg, "menuItemDelete");
				Select(dlg, 4);
				Assert.True(newItem.Enabled);

				Rename(dlg, dlg.TreeView.Nodes[4].Nodes[0], "Absence");
				// A blank label is refused and the old name stays.
				Rename(dlg, dlg.TreeView.Nodes[3].Nodes[0], " ");
				Assert.Equal("Type A", dlg.TreeView.Nodes[3].Nodes[0].Text);
				// Branch nodes cannot be renamed, so BeginEdit does nothing there.
				dlg.TreeView.Nodes[3].BeginEdit();
				Assert.False(dlg.TreeView.Nodes[3].IsEditing);
				Click(dlg, "buttonOK");
			});
			Assert.Equal(new string[] {"Absence"}, Live(analyzer).m_seizures.Select(se => se.name));
			Assert.Equal(new string[] {"Type A"}, Live(analyzer).m_spikes.Select(sp => sp.name));
			analyzer.CloseAnalyzer();
		}

		[Fact]
		public void ActionSetupButtonsOpenTheirFormsAndOkKeepsTheirValues()
		{
			ExamHost host;
			EdtAnalyzer.EdtAnalyzer analyzer = OpenEdt(out host);
			WhileModal(analyzer.SetupClick, delegate(Form form)
			{
				// The action buttons open their forms from inside the dialog. They are told apart
				// by type, and any other form is the dialog.
				if (form is BeepSetupForm)
				{
					Find<NumericUpDown>(form, "numericFrequency").Value = 440;
					Find<NumericUpDown>(form, "numericDuration").Value = 250;
					Click(form, "buttonOK");
				}
				else if (form is SoundSetupForm)
				{
					Find<TextBox>(form, "textBoxFile").Text = "/tmp/alarm.wav";
					Click(form, "buttonOK");
				}
				else if (form is EventSetupForm)
				{
					Find<CheckBox>(form, "checkBoxSave").Checked = true;
					Click(form, "buttonOK");
				}
				else
				{
					OptionsDialog dlg = (OptionsDialog)form;
					// Reaction 1 of Actions is the "Spike" reaction checked below.
					Control page = Select(dlg, 5, 1);
					Find<CheckBox>(page, "checkBoxBeep").Checked = true;
					Click(page, "buttonBeepSetup");
					Click(page, "buttonSoundSetup");
					Click(page, "buttonEventSetup");
					Click(dlg, "buttonOK");
				}
			});
			EdtSettings saved = EdtSettings.Load(s_configPath);
			FenreLin.BData.Reaction spike = saved.GetCurrentProfile().Reactions[1];
			Assert.Equal("Spike", spike.EventTypeName);
			BeepAction beep = spike.Actions.OfType<BeepAction>().Single();
			Assert.True(beep.Selected);
			Assert.Equal(440, beep.Settings.Freq);
			Assert.Equal(250, beep.Settings.Duration);
			Assert.Equal("/tmp/alarm.wav", spike.Actions.OfType<SoundAction>().Single().Settings.SoundFileName);
			Assert.True(spike.Actions.OfType<EventAction>().Single().Settings.SaveToRev);
			analyzer.CloseAnalyzer();
		}

		[Fact]
		public void FftSetupAppliesTheEpochLengthOnOkOnly()
		{
			FftAnalyzerB.FftAnalyzer analyzer = new FftAnalyzerB.FftAnalyzer();
			ExamHost host = new ExamHost(analyzer, EdtAnalyzerTests.SpikeExam(10));
			Assert.Equal(1, BehindTrial.OpenFft(analyzer, 0, 0));
			// OK with 8 and then Cancel with 16 are tried, and only OK's value stays.
			foreach (string button in new string[] {"buttonOK", "buttonCancel"})
				WhileModal(analyzer.SetupClick, delegate(Form form)
				{
					OptionsDialog dlg = (OptionsDialog)form;
					// The FFT setup has no branch tree to show.
					Assert.False(dlg.TreeView.Visible);
					Find<ComboBox>(dlg, "comboBoxEpochLength").Text = button == "buttonOK" ? "8" : "16";
					Click(dlg, button);
				});
			Assert.Equal(8, analyzer.FftSettings.EpochLengthSec);
			analyzer.CloseAnalyzer();
			// Closing saves the settings beside the test host.
			File.Delete(Path.Combine(Path.GetDirectoryName(Application.ExecutablePath), "FftOptions.xml"));
		}

		[Fact]
		public void SpikeAndSeizurePagesKeepInclusiveBoundsInclusive()
		{
			SpikeSettings spike = new SpikeSettings();
			new SpikeOptions(new SpikeSettings("A")).ControlsToSettings(spike);
			// Values at a page's bounds still comply once the page writes its settings back.
			Assert.True(spike.peakAmpBgRatio.Comply(2.5) && spike.durationMsec.Comply(80));
			SeizureSettings seizure = new SeizureSettings();
			new SeizureOptions(new SeizureSettings("A")).ControlsToSettings(seizure);
			Assert.True(seizure.numberOfSpikes.Comply(3) && !seizure.numberOfSpikeMatchesPerSec.Comply(8));
		}
	}
}

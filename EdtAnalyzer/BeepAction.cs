/*
 * Implements the beep action: Perform calls WinApi.Beep with the frequency and duration from its
 * BeepSettings. If Settings is null, it uses the static defaults of 1000 for both. BeepSettings
 * also copies itself for CreateCopy and edits itself through a modal BeepSetupForm.
 */
using EegAnalyzersB;
using FenreLin.BData;
using System;
using System.Windows.Forms;
using System.Xml.Serialization;
using Action = FenreLin.BData.Action;

namespace EdtAnalyzer {

    public class BeepAction : Action {

        private BeepSettings m_Settings = new BeepSettings();
        public BeepSettings Settings {
            get { return m_Settings; }
            set { m_Settings = value; }
        }

        public BeepAction() {
        }

        public BeepAction(string typeName, BeepSettings bs) {
            this.TypeName = typeName;
            this.Settings = bs;
        }

        /// <summary>
        /// Deep copy: the settings object is duplicated, not shared, so editing the copy leaves
        /// this action unchanged. A null Settings stays null, and Selected is carried over.
        /// </summary>
        public override Action CreateCopy() {
            BeepSettings bs = (Settings == null) ? null : Settings.CreateCopy();
            BeepAction action = new BeepAction(TypeName, bs);
            action.Selected = this.Selected;
            return action;
        }

        public override bool SettingsEdit() {
            if (Settings == null) {
                return false;
            }
            return Settings.Edit();
        }

        /// <summary>
        /// A null Settings does not fail here; it falls back to the defaults, so a copy of a
        /// settings-less action still beeps at 1000/1000. Exceptions from the call are shown in a
        /// message box and reported as false instead of being thrown.
        /// </summary>
        public override bool Perform(DataEvent ev, INode iNode) {
            BeepSettings bs = Settings;
            uint freq = (uint)((bs == null) ? BeepSettings.FreqDefault : bs.Freq);
            uint duration = (uint)((bs == null) ? BeepSettings.DurationDefault : bs.Duration);
            try {
                WinApi.Beep(freq, duration);
            }
            catch (Exception ex) {
                MessageBox.Show(ex.Message, "EEG Spike and Seizure Detector");
                return false;
            }
            return true;
        }
    }

    public class BeepSettings {

        private long m_Duration = DurationDefault;
        private long m_Freq = FreqDefault;

        /// <summary>
        /// XmlIgnore marks these static defaults as not to be written; the fields start from them.
        /// </summary>
        [XmlIgnore]
        public static long DurationDefault {
            get { return 1000; }
        }

        [XmlIgnore]
        public static long FreqDefault {
            get { return 1000; }
        }

        public long Duration {
            get { return m_Duration; }
            set { m_Duration = value; }
        }

        public long Freq {
            get { return m_Freq; }
            set { m_Freq = value; }
        }

        public BeepSettings() {
        }

        public BeepSettings CreateCopy() {
            BeepSettings copy = new BeepSettings();
            copy.m_Duration = this.m_Duration;
            copy.m_Freq = this.m_Freq;
            return copy;
        }

        /// <summary>
        /// The form starts from the current values, and they are written back only when the dialog
        /// returns OK. Any other result leaves them untouched. The form is disposed on both paths.
        /// </summary>
        public bool Edit() {
            BeepSetupForm form = new BeepSetupForm();
            form.Frequency = m_Freq;
            form.Duration = m_Duration;
            DialogResult dialogResult = form.ShowDialog();
            if (dialogResult == DialogResult.OK) {
                m_Freq = form.Frequency;
                m_Duration = form.Duration;
                form.Dispose();
                return true;
            }
            form.Dispose();
            return false;
        }
    }
}

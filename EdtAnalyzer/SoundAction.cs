/*
 * Implements the sound action: Perform plays a file through WinApi.PlaySound using the file name
 * and flags from its SoundSettings. If Settings is null, it uses the static defaults.
 * SoundSettings starts from those defaults, duplicates itself for CreateCopy and lets only the
 * file name be changed through a modal SoundSetupForm. Errors thrown while playing are shown to
 * the user and reported as false.
 */
using EegAnalyzersB;
using FenreLin.BData;
using System;
using System.Windows.Forms;
using System.Xml.Serialization;
using Action = FenreLin.BData.Action;

namespace EdtAnalyzer {

    public class SoundAction : Action {

        private SoundSettings m_Settings = new SoundSettings();

        public SoundSettings Settings {
            get { return m_Settings; }
            set { m_Settings = value; }
        }

        public SoundAction() {
        }

        public SoundAction(string typeName, SoundSettings ss) {
            this.TypeName = typeName;
            this.Settings = ss;
        }

        /// <summary>
        /// Deep copy of the settings; a null Settings stays null, and Selected is carried over.
        /// </summary>
        public override Action CreateCopy() {
            SoundSettings ss = (Settings == null) ? null : Settings.CreateCopy();
            SoundAction action = new SoundAction(TypeName, ss);
            action.Selected = this.Selected;
            return action;
        }

        public override bool SettingsEdit() {
            if (Settings == null) {
                return false;
            }
            return Settings.Edit();
        }

        public override bool Perform(DataEvent ev, INode iNode) {
            SoundSettings ss = Settings;
            string fileName = (ss == null) ? SoundSettings.SoundFileNameDefault : ss.SoundFileName;
            // Mirrors BeepAction.Perform: a null Settings means the default file and flags rather
            // than a failure.
            WinApi.PlaySoundFlags flags = (ss == null) ? SoundSettings.FlagsDefault : ss.Flags;
            try {
                WinApi.PlaySound(fileName, IntPtr.Zero, flags);
            }
            catch (Exception ex) {
                MessageBox.Show(ex.Message, "EEG Spike and Seizure Detector");
                return false;
            }
            return true;
        }
    }

    public class SoundSettings {
        /// <summary>
        /// A rooted path with no drive letter, so Windows resolves it against the root of the
        /// current drive.
        /// </summary>
        private const string FILE_NAME = @"\Windows\Media\tada.wav";
        /// <summary>
        /// SND_FILENAME makes PlaySound treat the first argument as a file path, and SND_ASYNC
        /// makes it return at once while the sound plays.
        /// </summary>
        private const WinApi.PlaySoundFlags FLAGS = WinApi.PlaySoundFlags.SND_ASYNC | WinApi.PlaySoundFlags.SND_FILENAME;

        private string m_SoundFileName = FILE_NAME;
        private WinApi.PlaySoundFlags m_Flags = FLAGS;

        [XmlIgnore]
        public static string SoundFileNameDefault {
            get { return FILE_NAME; }
        }

        [XmlIgnore]
        public static WinApi.PlaySoundFlags FlagsDefault {
            get { return FLAGS; }
        }

        public string SoundFileName {
            get { return m_SoundFileName; }
            set { m_SoundFileName = value; }
        }

        public WinApi.PlaySoundFlags Flags {
            get { return m_Flags; }
            set { m_Flags = value; }
        }

        public SoundSettings() {
        }

        public SoundSettings CreateCopy() {
            SoundSettings copy = new SoundSettings();
            copy.m_SoundFileName = this.m_SoundFileName;
            copy.m_Flags = this.m_Flags;
            return copy;
        }

        /// <summary>
        /// Only the file name goes through the form; Flags keep their value whatever the user does.
        /// The new name is kept only on OK, and the form is disposed on both paths.
        /// </summary>
        public bool Edit() {
            SoundSetupForm form = new SoundSetupForm();
            form.SoundFileName = m_SoundFileName;
            DialogResult dialogResult = form.ShowDialog();
            if (dialogResult == DialogResult.OK) {
                m_SoundFileName = form.SoundFileName;
                form.Dispose();
                return true;
            }
            form.Dispose();
            return false;
        }
    }
}

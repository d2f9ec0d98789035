/*
 * Implements the "create EEG event" action. Perform rewrites two settings inside the event's XML
 * text and hands the result to the EdtAnalyzer stored in the event's Tag. EventSettings holds
 * those settings: Scan, SaveToRev and WhereToShow. EventSettings also copies itself and edits
 * SaveToRev and WhereToShow through a modal EventSetupForm.
 */
using EegAnalyzersB;
using FenreLin.BData;
using System.Xml;
using System.Xml.Serialization;

namespace EdtAnalyzer {
    public class EventAction : Action {

        private EventSettings m_Settings = new EventSettings();

        public EventSettings Settings {
            get { return m_Settings; }
            set { m_Settings = value; }
        }

        public EventAction() {
        }

        public EventAction(string typeName, EventSettings es) {
            this.TypeName = typeName;
            this.Settings = es;
        }

        /// <summary>
        /// Deep copy of the settings, the same as in the other actions; a null Settings stays null.
        /// </summary>
        public override Action CreateCopy() {
            EventSettings es = (Settings == null) ? null : Settings.CreateCopy();
            EventAction action = new EventAction(TypeName, es);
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
        /// Fails with false when ev is null or ev.Tag is not an EdtAnalyzer. A null Settings is
        /// replaced with defaults on this action and kept for later calls. ev.text must be
        /// well-formed XML, because a LoadXml failure is not caught here.
        /// </summary>
        public override bool Perform(DataEvent ev, INode iNode) {
            if (ev == null) {
                return false;
            }
            if (Settings == null) {
                Settings = new EventSettings();
            }
            EdtAnalyzer analyzer = ev.Tag as EdtAnalyzer;
            if (analyzer == null) {
                return false;
            }

            XmlDocument doc = new XmlDocument();
            // A null resolver keeps the loader from fetching external DTDs or entities that the
            // event text refers to.
            doc.XmlResolver = null;
            doc.LoadXml(ev.text);
            XmlNodeList nodes;
            // Only the first element with each name is changed; if one is missing, that value
            // stays as it is in the text. For example, with SaveToRev true, the first saveToRev
            // element becomes "1".
            nodes = doc.GetElementsByTagName("saveToRev");
            if (nodes.Count > 0) {
                if (Settings.SaveToRev == true) {
                    nodes[0].InnerText = "1";
                }
                else {
                    nodes[0].InnerText = "0";
                }
            }
            nodes = doc.GetElementsByTagName("whereToShow");
            if (nodes.Count > 0) {
                nodes[0].InnerText = Settings.WhereToShow.ToString();
            }
            // Writes the rewritten XML back into the event itself, so the caller's DataEvent is
            // changed as well as what is sent on the next line.
            ev.text = doc.InnerXml;

            analyzer.IRunAnalyzerEvents.OnEegEventDetected(ev.text);

            return true;
        }
    }

    public class EventSettings {

        private long m_Scan = 1000;
        private bool m_SaveToRev = false;
        private WhereToShowEnum m_WhereToShow = WhereToShowEnum.Everywhere;

        public long Scan {
            get { return m_Scan; }
            set { m_Scan = value; }
        }

        public bool SaveToRev {
            get { return m_SaveToRev; }
            set { m_SaveToRev = value; }
        }

        /// <summary>
        /// Exposed as an int and cast back to the enum without checking, so any integer is accepted
        /// and kept.
        /// </summary>
        public int WhereToShow {
            get { return (int)m_WhereToShow; }
            set { m_WhereToShow = (WhereToShowEnum)value; }
        }

        public EventSettings() {
        }

        public EventSettings CreateCopy() {
            EventSettings copy = new EventSettings();
            copy.m_Scan = this.m_Scan;
            copy.m_SaveToRev = this.m_SaveToRev;
            copy.m_WhereToShow = this.m_WhereToShow;
            return copy;
        }

        /// <summary>
        /// Scan is not on the form, so editing never changes it; only CreateCopy carries it over.
        /// </summary>
        public bool Edit() {
            EventSetupForm form = new EventSetupForm();
            form.SaveToRev = m_SaveToRev;
            form.WhereToShow = m_WhereToShow;
            System.Windows.Forms.DialogResult dialogResult = form.ShowDialog();
            if (dialogResult == System.Windows.Forms.DialogResult.OK) {
                m_SaveToRev = form.SaveToRev;
                m_WhereToShow = form.WhereToShow;
                form.Dispose();
                return true;
            }
            form.Dispose();
            return false;
        }
    }
}

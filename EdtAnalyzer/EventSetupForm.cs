/*
 * Lets the user choose whether an event is saved to the .rev file and where it is shown, keeping a
 * bool and a WhereToShowEnum flag value in step with six check boxes. Callers set SaveToRev and
 * WhereToShow, which also set the boxes. Each box's CheckedChanged handler then updates its own
 * bool or bit. After the dialog closes with OK or Cancel, callers read the properties back.
 */
using System;
using System.Windows.Forms;

namespace EdtAnalyzer {
	public partial class EventSetupForm : System.Windows.Forms.Form {
		/// <summary>
		/// Starts as Everywhere, but the constructor does not push this into the boxes, so until
		/// WhereToShow is set the field and the Designer's checked states may differ.
		/// </summary>
		private WhereToShowEnum m_whereToShow = WhereToShowEnum.Everywhere;

		public EventSetupForm() {
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

        private bool m_saveToRev;
        public bool SaveToRev {
            get { return m_saveToRev; }
            set {
                m_saveToRev = value;
                // The field is stored first, so if this assignment raises
                // checkBoxSave_CheckedChanged, it copies back the same value.
                checkBoxSave.Checked = m_saveToRev;
            }
        }
        public WhereToShowEnum WhereToShow {
            get { return m_whereToShow; }
            set { 
                m_whereToShow = value;
                // The field is written before the boxes, so any handler these assignments raise
                // sets or clears a bit that is already in that state. Any other bits of the value
                // are kept as given.
                checkBoxShowOnEegPane.Checked = (m_whereToShow & WhereToShowEnum.OnEegPane) != 0;
                checkBoxShowOnEventList.Checked = (m_whereToShow & WhereToShowEnum.OnEventList) != 0;
                checkBoxShowOnEventPane.Checked = (m_whereToShow & WhereToShowEnum.OnEventPane) != 0;
                checkBoxShowBalloon.Checked = (m_whereToShow & WhereToShowEnum.OnBalloon) != 0;
                checkBoxOverrideFilters.Checked = (m_whereToShow & WhereToShowEnum.OverrideFilters) != 0;
            }
        }

        private void checkBoxSave_CheckedChanged(object sender, System.EventArgs e) {
            m_saveToRev = checkBoxSave.Checked;
        }

        /// <summary>
        /// Example: with OnEventList set, unchecking applies &amp;= ~OnEventList, which clears only
        /// that bit and leaves the rest. The other four handlers do the same for their own bit.
        /// </summary>
        private void checkBoxShowOnEventList_CheckedChanged(object sender, System.EventArgs e) {
            if (checkBoxShowOnEventList.Checked)
                m_whereToShow |= WhereToShowEnum.OnEventList;
            else
                m_whereToShow &= ~WhereToShowEnum.OnEventList;
        }

        private void checkBoxShowOnEegPane_CheckedChanged(object sender, System.EventArgs e) {
            if (checkBoxShowOnEegPane.Checked)
                m_whereToShow |= WhereToShowEnum.OnEegPane;
            else
                m_whereToShow &= ~WhereToShowEnum.OnEegPane;
        }

        private void checkBoxShowOnEventPane_CheckedChanged(object sender, System.EventArgs e) {
            if (checkBoxShowOnEventPane.Checked)
                m_whereToShow |= WhereToShowEnum.OnEventPane;
            else
                m_whereToShow &= ~WhereToShowEnum.OnEventPane;
        }

        private void checkBoxOverrideFilters_CheckedChanged(object sender, System.EventArgs e) {
            if (checkBoxOverrideFilters.Checked)
                m_whereToShow |= WhereToShowEnum.OverrideFilters;
            else
                m_whereToShow &= ~WhereToShowEnum.OverrideFilters;
        }

        private void checkBoxShowBalloon_CheckedChanged(object sender, System.EventArgs e) {
            if (checkBoxShowBalloon.Checked)
                m_whereToShow |= WhereToShowEnum.OnBalloon;
            else
                m_whereToShow &= ~WhereToShowEnum.OnBalloon;
        }
	}
}

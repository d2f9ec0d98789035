/*
 * Shows a Reaction's actions as five check boxes and lets the user open each action's own settings
 * editor. Actions are matched by exact type name: "Event", "Beep", "Sound", "Stimulation" and
 * "Stop". "Stimulation" maps to the "Digital output" box, and Stop has no Setup button. The
 * constructor loads the boxes once through SettingsToControls. Check box changes are not pushed
 * anywhere until the owner calls ControlsToSettings. Setup buttons, by contrast, change the
 * action's settings at once.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using FenreLin.BData;
using EegAnalyzersB;
using Action = FenreLin.BData.Action;

namespace EdtAnalyzer {
    public class ActionOptions : System.Windows.Forms.UserControl {
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.CheckBox checkBoxEvent;
        private System.Windows.Forms.CheckBox checkBoxBeep;
        private System.Windows.Forms.CheckBox checkBoxDigitalOut;
        private System.Windows.Forms.CheckBox checkBoxStop;
        private System.Windows.Forms.CheckBox checkBoxSound;
        /// <summary> 
        /// Требуется переменная конструктора.
        /// </summary>
        private System.ComponentModel.Container components = null;
        private System.Windows.Forms.Button buttonStimulatorSetup;
        private System.Windows.Forms.Button buttonSoundSetup;
        private System.Windows.Forms.Button buttonBeepSetup;
        private System.Windows.Forms.Button buttonEventSetup;

        /// <summary>
        /// Holds the caller's Reaction itself, not a copy, so ControlsToSettings and the Setup
        /// buttons change the actions in the caller's Actions list directly.
        /// </summary>
        private Reaction m_reaction = null;
        public Reaction Reaction {
            get { return m_reaction; }
        }

        /// <summary>
        /// The reaction must not be null, because its EventTypeName and Actions are read right
        /// away. InitializeComponent has to run first: it creates the check boxes that
        /// SettingsToControls writes to, and it sets Tag to "EventType", which the next line then
        /// replaces.
        /// </summary>
        public ActionOptions(Reaction reaction) {
            // Требуется для поддержки конструктора Windows.Forms
            InitializeComponent();

            this.Tag = reaction.EventTypeName;

            m_reaction = reaction;
            SettingsToControls();
        }

        /// <summary> 
        /// Освободить все используемые ресурсы.
        /// </summary>
        protected override void Dispose(bool disposing) {

            if (disposing) {
                if (components != null) {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code
        /// <summary> 
        /// Обязательный метод для поддержки конструктора - не изменяйте 
        /// содержимое данного метода при помощи редактора кода.
        /// </summary>
        private void InitializeComponent() {
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.checkBoxEvent = new System.Windows.Forms.CheckBox();
            this.checkBoxBeep = new System.Windows.Forms.CheckBox();
            this.checkBoxDigitalOut = new System.Windows.Forms.CheckBox();
            this.checkBoxStop = new System.Windows.Forms.CheckBox();
            this.checkBoxSound = new System.Windows.Forms.CheckBox();
            this.buttonStimulatorSetup = new System.Windows.Forms.Button();
            this.buttonSoundSetup = new System.Windows.Forms.Button();
            this.buttonBeepSetup = new System.Windows.Forms.Button();
            this.buttonEventSetup = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // groupBox2
            // 
            this.groupBox2.Location = new System.Drawing.Point(0, 8);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(408, 4);
            this.groupBox2.TabIndex = 14;
            this.groupBox2.TabStop = false;
            // 
            // checkBoxEvent
            // 
            this.checkBoxEvent.Location = new System.Drawing.Point(32, 40);
            this.checkBoxEvent.Name = "checkBoxEvent";
            this.checkBoxEvent.Size = new System.Drawing.Size(128, 20);
            this.checkBoxEvent.TabIndex = 15;
            this.checkBoxEvent.Text = "Create EEG event";
            // 
            // checkBoxBeep
            // 
            this.checkBoxBeep.Location = new System.Drawing.Point(32, 72);
            this.checkBoxBeep.Name = "checkBoxBeep";
            this.checkBoxBeep.Size = new System.Drawing.Size(128, 20);
            this.checkBoxBeep.TabIndex = 16;
            this.checkBoxBeep.Text = "Beep";
            // 
            // checkBoxDigitalOut
            // 
            this.checkBoxDigitalOut.Location = new System.Drawing.Point(32, 136);
            this.checkBoxDigitalOut.Name = "checkBoxDigitalOut";
            this.checkBoxDigitalOut.Size = new System.Drawing.Size(128, 20);
            this.checkBoxDigitalOut.TabIndex = 17;
            this.checkBoxDigitalOut.Text = "Digital output";
            // 
            // checkBoxStop
            // 
            this.checkBoxStop.Location = new System.Drawing.Point(32, 168);
            this.checkBoxStop.Name = "checkBoxStop";
            this.checkBoxStop.Size = new System.Drawing.Size(128, 20);
            this.checkBoxStop.TabIndex = 18;
            this.checkBoxStop.Text = "Stop";
            // 
            // checkBoxSound
            // 
            this.checkBoxSound.Location = new System.Drawing.Point(32, 104);
            this.checkBoxSound.Name = "checkBoxSound";
            this.checkBoxSound.Size = new System.Drawing.Size(128, 20);
            this.checkBoxSound.TabIndex = 19;
            this.checkBoxSound.Text = "Sound";
            // 
            // buttonStimulatorSetup
            // 
            this.buttonStimulatorSetup.Location = new System.Drawing.Point(176, 136);
            this.buttonStimulatorSetup.Name = "buttonStimulatorSetup";
            this.buttonStimulatorSetup.Size = new System.Drawing.Size(112, 24);
            this.buttonStimulatorSetup.TabIndex = 20;
            this.buttonStimulatorSetup.Text = "Setup";
            this.buttonStimulatorSetup.Click += new System.EventHandler(this.buttonStimulatorSetup_Click);
            // 
            // buttonSoundSetup
            // 
            this.buttonSoundSetup.Location = new System.Drawing.Point(176, 104);
            this.buttonSoundSetup.Name = "buttonSoundSetup";
            this.buttonSoundSetup.Size = new System.Drawing.Size(112, 24);
            this.buttonSoundSetup.TabIndex = 21;
            this.buttonSoundSetup.Text = "Setup";
            this.buttonSoundSetup.Click += new System.EventHandler(this.buttonSoundSetup_Click);
            // 
            // buttonBeepSetup
            // 
            this.buttonBeepSetup.Location = new System.Drawing.Point(176, 72);
            this.buttonBeepSetup.Name = "buttonBeepSetup";
            this.buttonBeepSetup.Size = new System.Drawing.Size(112, 24);
            this.buttonBeepSetup.TabIndex = 22;
            this.buttonBeepSetup.Text = "Setup";
            this.buttonBeepSetup.Click += new System.EventHandler(this.buttonBeepSetup_Click);
            // 
            // buttonEventSetup
            // 
            this.buttonEventSetup.Location = new System.Drawing.Point(176, 40);
            this.buttonEventSetup.Name = "buttonEventSetup";
            this.buttonEventSetup.Size = new System.Drawing.Size(112, 24);
            this.buttonEventSetup.TabIndex = 23;
            this.buttonEventSetup.Text = "Setup";
            this.buttonEventSetup.Click += new System.EventHandler(this.buttonEventSetup_Click);
            // 
            // ActionOptions
            // 
            this.Controls.Add(this.buttonEventSetup);
            this.Controls.Add(this.buttonBeepSetup);
            this.Controls.Add(this.buttonSoundSetup);
            this.Controls.Add(this.buttonStimulatorSetup);
            this.Controls.Add(this.checkBoxSound);
            this.Controls.Add(this.checkBoxStop);
            this.Controls.Add(this.checkBoxDigitalOut);
            this.Controls.Add(this.checkBoxBeep);
            this.Controls.Add(this.checkBoxEvent);
            this.Controls.Add(this.groupBox2);
            this.Name = "ActionOptions";
            this.Size = new System.Drawing.Size(408, 328);
            this.Tag = "EventType";
            this.ResumeLayout(false);
        }
        #endregion

        /// <summary>
        /// Copies each box's Checked state into the Selected flag of the first action with the
        /// matching type name. A type that has no action in the list is skipped, so that box's
        /// state is simply dropped. Nothing else is changed, so unchecking a box only clears
        /// Selected and leaves the action's settings as they were.
        /// </summary>
        public void ControlsToSettings() {
            Action action;
            action = GetActionByType(m_reaction.Actions, "Event");
            if (action != null) {
                action.Selected = checkBoxEvent.Checked;
            }
            action = GetActionByType(m_reaction.Actions, "Beep");
            if (action != null) {
                action.Selected = checkBoxBeep.Checked;
            }
            action = GetActionByType(m_reaction.Actions, "Sound");
            if (action != null) {
                action.Selected = checkBoxSound.Checked;
            }
            action = GetActionByType(m_reaction.Actions, "Stimulation");
            if (action != null) {
                action.Selected = checkBoxDigitalOut.Checked;
            }
            action = GetActionByType(m_reaction.Actions, "Stop");
            if (action != null) {
                action.Selected = checkBoxStop.Checked;
            }
        }

        /// <summary>
        /// Does the reverse of ControlsToSettings. If no action of a type exists, its box keeps its
        /// current state, which is unchecked right after InitializeComponent.
        /// </summary>
        public void SettingsToControls() {
            Action actionEvent = GetActionByType(m_reaction.Actions, "Event");
            if (actionEvent != null) {
                checkBoxEvent.Checked = actionEvent.Selected;
            }
            Action actionBeep = GetActionByType(m_reaction.Actions, "Beep");
            if (actionBeep != null) {
                checkBoxBeep.Checked = actionBeep.Selected;
            }
            Action actionSound = GetActionByType(m_reaction.Actions, "Sound");
            if (actionSound != null) {
                checkBoxSound.Checked = actionSound.Selected;
            }
            Action actionStimulation = GetActionByType(m_reaction.Actions, "Stimulation");
            if (actionStimulation != null) {
                checkBoxDigitalOut.Checked = actionStimulation.Selected;
            }
            Action actionStop = GetActionByType(m_reaction.Actions, "Stop");
            if (actionStop != null) {
                checkBoxStop.Checked = actionStop.Selected;
            }
        }

        /// <summary>
        /// Linear search using C# string ==, which is ordinal and case-sensitive, so "beep" would
        /// not match "Beep". If several actions share a type, only the first is ever shown or
        /// updated. Returns null when none matches; the list itself must not be null, or foreach
        /// throws.
        /// </summary>
        private Action GetActionByType(List<Action> actions, string type) {
            foreach (Action action in actions) {
                if (action.TypeName == type) {
                    return action;
                }
            }
            return null;
        }

        /// <summary>
        /// Opens the editor of the action in the shared list, so a confirmed edit takes effect
        /// without ControlsToSettings. If there is no "Stimulation" action, the click does nothing,
        /// and SettingsEdit's result is ignored. The other three Setup handlers below follow the
        /// same pattern for their own type.
        /// </summary>
        private void buttonStimulatorSetup_Click(object sender, System.EventArgs e) {
            Action action = GetActionByType(m_reaction.Actions, "Stimulation");
            if (action != null) {
                action.SettingsEdit();
            }
        }

        private void buttonSoundSetup_Click(object sender, System.EventArgs e) {
            Action action = GetActionByType(m_reaction.Actions, "Sound");
            if (action != null) {
                action.SettingsEdit();
            }
        }

        private void buttonBeepSetup_Click(object sender, System.EventArgs e) {
            Action action = GetActionByType(m_reaction.Actions, "Beep");
            if (action != null) {
                action.SettingsEdit();
            }
        }

        private void buttonEventSetup_Click(object sender, System.EventArgs e) {
            Action action = GetActionByType(m_reaction.Actions, "Event");
            if (action != null) {
                action.SettingsEdit();
            }
        }
    }
}

/*
 * Startup panel with two buttons shown inside an OptionsDialog. Each button shows its own message
 * box and then calls the dialog's StartupScreen_Remove. The dialog passed to the constructor must
 * not be null, or either click fails on that call.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using EegAnalyzersB;

namespace EdtAnalyzer{
	public class StartupScreen : System.Windows.Forms.UserControl{
		private EegAnalyzersB.OptionsDialog m_optionsDialog = null;
		private System.Windows.Forms.Button button1;
		private System.Windows.Forms.Button button2;
		/// <summary> 
		/// Требуется переменная конструктора.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public StartupScreen(EegAnalyzersB.OptionsDialog optionsDialog){
			// Требуется для поддержки конструктора Windows.Forms
			InitializeComponent();

			m_optionsDialog = optionsDialog;
		}

		/// <summary> 
		/// Освободить все используемые ресурсы.
		/// </summary>
		protected override void Dispose( bool disposing )	{
			if( disposing )	{
				if (components != null)	{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary> 
		/// Обязательный метод для поддержки конструктора - не изменяйте 
		/// содержимое данного метода при помощи редактора кода.
		/// </summary>
		private void InitializeComponent(){
			this.button1 = new System.Windows.Forms.Button();
			this.button2 = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// button1
			// 
			this.button1.Location = new System.Drawing.Point(64, 56);
			this.button1.Name = "button1";
			this.button1.Size = new System.Drawing.Size(240, 48);
			this.button1.TabIndex = 0;
			this.button1.Text = "Start with something special";
			this.button1.Click += new System.EventHandler(this.button1_Click);
			// 
			// button2
			// 
			this.button2.Location = new System.Drawing.Point(64, 144);
			this.button2.Name = "button2";
			this.button2.Size = new System.Drawing.Size(240, 48);
			this.button2.TabIndex = 1;
			this.button2.Text = "Start with usual things";
			this.button2.Click += new System.EventHandler(this.button2_Click);
			// 
			// StartupScreen
			// 
			this.Controls.Add(this.button2);
			this.Controls.Add(this.button1);
			this.Name = "StartupScreen";
			this.Size = new System.Drawing.Size(408, 296);
			this.ResumeLayout(false);
		}
		#endregion

		/// <summary>
		/// The message box is modal, so StartupScreen_Remove runs only after the user closes it;
		/// button2_Click below follows the same order.
		/// </summary>
		private void button1_Click(object sender, System.EventArgs e){
			MessageBox.Show("Starting with Sushi", "Startup Screen");
			m_optionsDialog.StartupScreen_Remove();
		}

		private void button2_Click(object sender, System.EventArgs e){
			MessageBox.Show("Starting with Makaroni", "Startup Screen");
			m_optionsDialog.StartupScreen_Remove();
		}
	}

}

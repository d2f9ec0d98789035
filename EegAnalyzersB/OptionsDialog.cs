using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace EegAnalyzersB
{
	/// <summary>
	/// The analyzers' Setup dialog: a tree of branch and page nodes at the left, the selected
	/// node's page at the right. In Profiles mode a profiles bar above lists the analyzer's
	/// profiles and adds, saves, removes and renames them through IOptionsProfiles; in WINDOWS
	/// mode the dialog shows its one page alone.
	/// </summary>
	public class OptionsDialog : System.Windows.Forms.Form
	{
		private System.Windows.Forms.TreeView treeView;
		private System.Windows.Forms.Panel panelPage;
		private System.Windows.Forms.Panel panelProfiles;
		private System.Windows.Forms.Panel panelButtons;
		private System.Windows.Forms.ListBox listBoxProfiles;
		private System.Windows.Forms.Label labelName;
		private System.Windows.Forms.TextBox textBoxName;
		private System.Windows.Forms.Button buttonAdd;
		private System.Windows.Forms.Button buttonSave;
		private System.Windows.Forms.Button buttonRemove;
		private System.Windows.Forms.Button buttonRename;
		private System.Windows.Forms.Button buttonProfiles;
		private System.Windows.Forms.Button buttonOK;
		private System.Windows.Forms.Button buttonCancel;
		private System.Windows.Forms.ContextMenuStrip contextMenuNode;
		private System.Windows.Forms.ToolStripMenuItem menuItemNew;
		private System.Windows.Forms.ToolStripMenuItem menuItemDelete;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		private OptionsDialogMode m_mode;
		private IOptionsProfiles m_profiles;
		private string m_profileName = null;
		private bool m_profilesShown = true;
		// Set while the profile list is refilled, so its selection events do not load profiles.
		private bool m_fillingProfiles = false;

		/// <summary>
		/// The state is not acted on: the analyzers open Setup only while stopped.
		/// </summary>
		public OptionsDialog(EegAnalyzer analyzer, RunAnalyzerState state, OptionsDialogMode mode)
		{
			// This call is required by the Windows Form Designer.
			InitializeComponent();

			m_mode = mode;
			m_profiles = analyzer as IOptionsProfiles;
			if (m_mode == OptionsDialogMode.WINDOWS)
			{
				treeView.Visible = false;
				buttonProfiles.Visible = false;
				ProfilesShown = false;
			}
		}

		/// <summary>
		/// Clean up any resources being used. The pages of nodes not shown are no child controls
		/// of the dialog, so they are disposed here too.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				DisposePages(treeView.Nodes);
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.treeView = new System.Windows.Forms.TreeView();
			this.panelPage = new System.Windows.Forms.Panel();
			this.panelProfiles = new System.Windows.Forms.Panel();
			this.panelButtons = new System.Windows.Forms.Panel();
			this.listBoxProfiles = new System.Windows.Forms.ListBox();
			this.labelName = new System.Windows.Forms.Label();
			this.textBoxName = new System.Windows.Forms.TextBox();
			this.buttonAdd = new System.Windows.Forms.Button();
			this.buttonSave = new System.Windows.Forms.Button();
			this.buttonRemove = new System.Windows.Forms.Button();
			this.buttonRename = new System.Windows.Forms.Button();
			this.buttonProfiles = new System.Windows.Forms.Button();
			this.buttonOK = new System.Windows.Forms.Button();
			this.buttonCancel = new System.Windows.Forms.Button();
			this.contextMenuNode = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.menuItemNew = new System.Windows.Forms.ToolStripMenuItem();
			this.menuItemDelete = new System.Windows.Forms.ToolStripMenuItem();
			this.panelProfiles.SuspendLayout();
			this.panelButtons.SuspendLayout();
			this.contextMenuNode.SuspendLayout();
			this.SuspendLayout();
			// 
			// treeView
			// 
			this.treeView.ContextMenuStrip = this.contextMenuNode;
			this.treeView.Dock = System.Windows.Forms.DockStyle.Left;
			this.treeView.HideSelection = false;
			this.treeView.LabelEdit = true;
			this.treeView.Name = "treeView";
			this.treeView.Size = new System.Drawing.Size(180, 336);
			this.treeView.TabIndex = 0;
			this.treeView.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.treeView_AfterSelect);
			this.treeView.BeforeLabelEdit += new System.Windows.Forms.NodeLabelEditEventHandler(this.treeView_BeforeLabelEdit);
			this.treeView.AfterLabelEdit += new System.Windows.Forms.NodeLabelEditEventHandler(this.treeView_AfterLabelEdit);
			this.treeView.NodeMouseClick += new System.Windows.Forms.TreeNodeMouseClickEventHandler(this.treeView_NodeMouseClick);
			// 
			// panelPage
			// 
			this.panelPage.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panelPage.Name = "panelPage";
			this.panelPage.Padding = new System.Windows.Forms.Padding(8, 0, 0, 0);
			this.panelPage.TabIndex = 1;
			// 
			// listBoxProfiles
			// 
			this.listBoxProfiles.Location = new System.Drawing.Point(8, 8);
			this.listBoxProfiles.Name = "listBoxProfiles";
			this.listBoxProfiles.Size = new System.Drawing.Size(172, 82);
			this.listBoxProfiles.TabIndex = 0;
			this.listBoxProfiles.SelectedIndexChanged += new System.EventHandler(this.listBoxProfiles_SelectedIndexChanged);
			// 
			// labelName
			// 
			this.labelName.Location = new System.Drawing.Point(188, 11);
			this.labelName.Name = "labelName";
			this.labelName.Size = new System.Drawing.Size(80, 16);
			this.labelName.TabIndex = 1;
			this.labelName.Text = "Profile name:";
			// 
			// textBoxName
			// 
			this.textBoxName.Location = new System.Drawing.Point(272, 8);
			this.textBoxName.Name = "textBoxName";
			this.textBoxName.Size = new System.Drawing.Size(316, 20);
			this.textBoxName.TabIndex = 2;
			this.textBoxName.TextChanged += new System.EventHandler(this.textBoxName_TextChanged);
			// 
			// buttonAdd
			// 
			this.buttonAdd.Location = new System.Drawing.Point(272, 40);
			this.buttonAdd.Name = "buttonAdd";
			this.buttonAdd.Size = new System.Drawing.Size(72, 24);
			this.buttonAdd.TabIndex = 3;
			this.buttonAdd.Text = "Add";
			this.buttonAdd.Click += new System.EventHandler(this.buttonAdd_Click);
			// 
			// buttonSave
			// 
			this.buttonSave.Location = new System.Drawing.Point(352, 40);
			this.buttonSave.Name = "buttonSave";
			this.buttonSave.Size = new System.Drawing.Size(72, 24);
			this.buttonSave.TabIndex = 4;
			this.buttonSave.Text = "Save";
			this.buttonSave.Click += new System.EventHandler(this.buttonSave_Click);
			// 
			// buttonRemove
			// 
			this.buttonRemove.Location = new System.Drawing.Point(432, 40);
			this.buttonRemove.Name = "buttonRemove";
			this.buttonRemove.Size = new System.Drawing.Size(72, 24);
			this.buttonRemove.TabIndex = 5;
			this.buttonRemove.Text = "Remove";
			this.buttonRemove.Click += new System.EventHandler(this.buttonRemove_Click);
			// 
			// buttonRename
			// 
			this.buttonRename.Location = new System.Drawing.Point(512, 40);
			this.buttonRename.Name = "buttonRename";
			this.buttonRename.Size = new System.Drawing.Size(76, 24);
			this.buttonRename.TabIndex = 6;
			this.buttonRename.Text = "Rename";
			this.buttonRename.Click += new System.EventHandler(this.buttonRename_Click);
			// 
			// panelProfiles
			// 
			this.panelProfiles.Controls.Add(this.buttonRename);
			this.panelProfiles.Controls.Add(this.buttonRemove);
			this.panelProfiles.Controls.Add(this.buttonSave);
			this.panelProfiles.Controls.Add(this.buttonAdd);
			this.panelProfiles.Controls.Add(this.textBoxName);
			this.panelProfiles.Controls.Add(this.labelName);
			this.panelProfiles.Controls.Add(this.listBoxProfiles);
			this.panelProfiles.Dock = System.Windows.Forms.DockStyle.Top;
			this.panelProfiles.Name = "panelProfiles";
			this.panelProfiles.Size = new System.Drawing.Size(596, 96);
			this.panelProfiles.TabIndex = 2;
			// 
			// buttonProfiles
			// 
			this.buttonProfiles.Location = new System.Drawing.Point(8, 8);
			this.buttonProfiles.Name = "buttonProfiles";
			this.buttonProfiles.Size = new System.Drawing.Size(88, 24);
			this.buttonProfiles.TabIndex = 0;
			this.buttonProfiles.Text = "Profiles...";
			this.buttonProfiles.Click += new System.EventHandler(this.buttonProfiles_Click);
			// 
			// buttonOK
			// 
			this.buttonOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.buttonOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.buttonOK.Location = new System.Drawing.Point(404, 8);
			this.buttonOK.Name = "buttonOK";
			this.buttonOK.Size = new System.Drawing.Size(88, 24);
			this.buttonOK.TabIndex = 1;
			this.buttonOK.Text = "OK";
			// 
			// buttonCancel
			// 
			this.buttonCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.buttonCancel.Location = new System.Drawing.Point(500, 8);
			this.buttonCancel.Name = "buttonCancel";
			this.buttonCancel.Size = new System.Drawing.Size(88, 24);
			this.buttonCancel.TabIndex = 2;
			this.buttonCancel.Text = "Cancel";
			// 
			// panelButtons
			// 
			this.panelButtons.Controls.Add(this.buttonCancel);
			this.panelButtons.Controls.Add(this.buttonOK);
			this.panelButtons.Controls.Add(this.buttonProfiles);
			this.panelButtons.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.panelButtons.Name = "panelButtons";
			this.panelButtons.Size = new System.Drawing.Size(596, 40);
			this.panelButtons.TabIndex = 3;
			// 
			// menuItemNew
			// 
			this.menuItemNew.Enabled = false;
			this.menuItemNew.Name = "menuItemNew";
			this.menuItemNew.Text = "New";
			this.menuItemNew.Click += new System.EventHandler(this.menuItemNew_Click);
			// 
			// menuItemDelete
			// 
			this.menuItemDelete.Enabled = false;
			this.menuItemDelete.Name = "menuItemDelete";
			this.menuItemDelete.Text = "Delete";
			this.menuItemDelete.Click += new System.EventHandler(this.menuItemDelete_Click);
			// 
			// contextMenuNode
			// 
			this.contextMenuNode.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.menuItemNew,
			this.menuItemDelete});
			this.contextMenuNode.Name = "contextMenuNode";
			this.contextMenuNode.Opening += new System.ComponentModel.CancelEventHandler(this.contextMenuNode_Opening);
			// 
			// OptionsDialog
			// 
			this.AcceptButton = this.buttonOK;
			this.CancelButton = this.buttonCancel;
			this.ClientSize = new System.Drawing.Size(596, 472);
			this.Controls.Add(this.panelPage);
			this.Controls.Add(this.treeView);
			this.Controls.Add(this.panelProfiles);
			this.Controls.Add(this.panelButtons);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "OptionsDialog";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Setup";
			this.Load += new System.EventHandler(this.OptionsDialog_Load);
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.OptionsDialog_FormClosing);
			this.panelProfiles.ResumeLayout(false);
			this.panelProfiles.PerformLayout();
			this.panelButtons.ResumeLayout(false);
			this.contextMenuNode.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// The name of the profile the tree shows. The analyzer sets it when it fills the tree,
		/// and reads it to name the profile it makes from the pages.
		/// </summary>
		public string ProfileName
		{
			get { return m_profileName; }
			set
			{
				m_profileName = value;
				textBoxName.Text = (value == null) ? "" : value;
			}
		}

		/// <summary>
		/// Whether the profiles bar is shown; the dialog grows or shrinks by its height.
		/// </summary>
		public bool ProfilesShown
		{
			get { return m_profilesShown; }
			set
			{
				if (value == m_profilesShown) return;
				m_profilesShown = value;
				panelProfiles.Visible = value;
				ClientSize = new Size(ClientSize.Width, ClientSize.Height + (value ? panelProfiles.Height : -panelProfiles.Height));
			}
		}

		public TreeView TreeView
		{
			get { return treeView; }
		}

		/// <summary>
		/// Empties the tree and disposes its pages, so the analyzer can fill it anew.
		/// </summary>
		public void Clear()
		{
			panelPage.Controls.Clear();
			DisposePages(treeView.Nodes);
			treeView.Nodes.Clear();
		}

		/// <summary>
		/// Appends a top-level node; the analyzers read the branches back by their index.
		/// </summary>
		public void AddBranchNode(OptionsNode node)
		{
			treeView.Nodes.Add(node);
		}

		/// <summary>
		/// Appends a top-level page node. In WINDOWS mode the dialog takes the page's size.
		/// </summary>
		public void AddLeafNode(OptionsNode node)
		{
			treeView.Nodes.Add(node);
			Control page = node.Tag as Control;
			if (m_mode == OptionsDialogMode.WINDOWS && page != null)
				ClientSize = new Size(page.Width + panelPage.Padding.Left, page.Height + panelButtons.Height);
		}

		/// <summary>
		/// Writes every IOptionsAppliable page back into its settings.
		/// </summary>
		public void Apply()
		{
			ApplyPages(treeView.Nodes);
		}

		/// <summary>
		/// Takes the StartupScreen page out of the tree and the page panel, and disposes it.
		/// </summary>
		public void StartupScreen_Remove()
		{
			foreach (Control page in panelPage.Controls)
			{
				if (page.Name == "StartupScreen")
				{
					panelPage.Controls.Remove(page);
					page.Dispose();
					break;
				}
			}
			RemoveStartupScreen(treeView.Nodes);
		}

		private bool RemoveStartupScreen(TreeNodeCollection nodes)
		{
			foreach (TreeNode node in nodes)
			{
				Control page = node.Tag as Control;
				if (page != null && page.Name == "StartupScreen")
				{
					node.Remove();
					page.Dispose();
					return true;
				}
				if (RemoveStartupScreen(node.Nodes))
					return true;
			}
			return false;
		}

		private void ApplyPages(TreeNodeCollection nodes)
		{
			foreach (TreeNode node in nodes)
			{
				IOptionsAppliable page = node.Tag as IOptionsAppliable;
				if (page != null)
					page.Apply();
				ApplyPages(node.Nodes);
			}
		}

		private void DisposePages(TreeNodeCollection nodes)
		{
			foreach (TreeNode node in nodes)
			{
				Control page = node.Tag as Control;
				if (page != null)
					page.Dispose();
				DisposePages(node.Nodes);
			}
		}

		/// <summary>
		/// Shows the node's page. A branch shows none, and neither does a Created branch: its
		/// page is only the template for new entries.
		/// </summary>
		private void ShowPage(TreeNode node)
		{
			panelPage.Controls.Clear();
			OptionsNode optionsNode = node as OptionsNode;
			Control page = (node == null) ? null : node.Tag as Control;
			if (page == null || (optionsNode != null && optionsNode.MenuType == ContextMenuType.Created))
				return;
			page.Location = new Point(panelPage.Padding.Left, 0);
			panelPage.Controls.Add(page);
		}

		/// <summary>
		/// Selects the first node that has a page, so a freshly filled tree shows one.
		/// </summary>
		private void SelectFirstPage()
		{
			treeView.ExpandAll();
			foreach (TreeNode node in treeView.Nodes)
			{
				if (node.Tag is Control)
				{
					treeView.SelectedNode = node;
					return;
				}
				if (node.Nodes.Count > 0)
				{
					treeView.SelectedNode = node.Nodes[0];
					return;
				}
			}
		}

		/// <summary>
		/// Lists the profiles the analyzer has, selecting the shown one.
		/// </summary>
		private void FillProfiles()
		{
			m_fillingProfiles = true;
			listBoxProfiles.Items.Clear();
			string name;
			for (int i = 0; (name = m_profiles.GetProfileNameAt(i)) != null; i++)
				listBoxProfiles.Items.Add(name);
			listBoxProfiles.SelectedItem = m_profileName;
			m_fillingProfiles = false;
			UpdateProfileButtons();
		}

		/// <summary>
		/// Add and Rename need a name no profile has; Remove keeps at least one profile.
		/// </summary>
		private void UpdateProfileButtons()
		{
			string name = textBoxName.Text;
			bool isNew = name.Length > 0 && !listBoxProfiles.Items.Contains(name);
			buttonAdd.Enabled = isNew;
			buttonRename.Enabled = isNew;
			buttonRemove.Enabled = listBoxProfiles.Items.Count > 1;
		}

		private void ShowError(Exception e)
		{
			MessageBox.Show(this, e.Message, Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
		}

		/// <summary>
		/// The New and Delete entries follow the selected node: New on a Created branch below its
		/// template's MaxLimit, Delete on a Deleted node.
		/// </summary>
		private void UpdateNodeMenu(OptionsNode node)
		{
			IOptionsModifiable page = (node == null) ? null : node.Tag as IOptionsModifiable;
			menuItemNew.Enabled = page != null && node.MenuType == ContextMenuType.Created && node.Nodes.Count < page.MaxLimit;
			menuItemDelete.Enabled = page != null && node.MenuType == ContextMenuType.Deleted;
		}

		private void OptionsDialog_Load(object sender, System.EventArgs e)
		{
			if (m_mode == OptionsDialogMode.Profiles && m_profiles != null)
				FillProfiles();
			SelectFirstPage();
			// The hidden tree of WINDOWS mode raises no selection events, so its page is shown here.
			if (m_mode == OptionsDialogMode.WINDOWS && treeView.Nodes.Count > 0)
				ShowPage(treeView.Nodes[0]);
		}

		/// <summary>
		/// On OK in Profiles mode the shown profile is replaced by the pages' values, since the
		/// analyzer takes only its settings copy. A page that cannot be read keeps the dialog open
		/// (an exception left to Mono's modal loop would leave the dialog open for good).
		/// </summary>
		private void OptionsDialog_FormClosing(object sender, FormClosingEventArgs e)
		{
			if (DialogResult != DialogResult.OK || m_mode != OptionsDialogMode.Profiles || m_profiles == null)
				return;
			try
			{
				m_profiles.ReplaceProfile(this);
			}
			catch (Exception ex)
			{
				ShowError(ex);
				e.Cancel = true;
				DialogResult = DialogResult.None;
			}
		}

		private void treeView_AfterSelect(object sender, TreeViewEventArgs e)
		{
			ShowPage(e.Node);
			UpdateNodeMenu(e.Node as OptionsNode);
		}

		/// <summary>
		/// A right click selects the node first, so the context menu acts on it.
		/// </summary>
		private void treeView_NodeMouseClick(object sender, TreeNodeMouseClickEventArgs e)
		{
			if (e.Button == MouseButtons.Right)
				treeView.SelectedNode = e.Node;
		}

		private void treeView_BeforeLabelEdit(object sender, NodeLabelEditEventArgs e)
		{
			OptionsNode node = e.Node as OptionsNode;
			e.CancelEdit = node == null || !node.LabelEdit;
		}

		/// <summary>
		/// The page takes the new name too; an empty name is refused.
		/// </summary>
		private void treeView_AfterLabelEdit(object sender, NodeLabelEditEventArgs e)
		{
			if (e.Label == null)
				return;
			IOptionsModifiable page = e.Node.Tag as IOptionsModifiable;
			if (e.Label.Trim().Length == 0 || page == null)
			{
				e.CancelEdit = true;
				return;
			}
			page.ChangeNodeLabel(e.Node.Parent, e.Label);
		}

		private void contextMenuNode_Opening(object sender, CancelEventArgs e)
		{
			e.Cancel = !menuItemNew.Enabled && !menuItemDelete.Enabled;
		}

		/// <summary>
		/// The template page of the selected branch makes the new entry, which can be renamed and
		/// deleted, and is shown at once.
		/// </summary>
		private void menuItemNew_Click(object sender, System.EventArgs e)
		{
			OptionsNode branch = treeView.SelectedNode as OptionsNode;
			IOptionsModifiable template = branch.Tag as IOptionsModifiable;
			OptionsNode node = template.CreateNew(branch, branch.FullPath);
			node.MenuType = ContextMenuType.Deleted;
			node.LabelEdit = true;
			branch.Nodes.Add(node);
			treeView.SelectedNode = node;
		}

		/// <summary>
		/// The parent is selected before the node goes, so the page is off the panel when it
		/// disposes itself.
		/// </summary>
		private void menuItemDelete_Click(object sender, System.EventArgs e)
		{
			OptionsNode node = treeView.SelectedNode as OptionsNode;
			IOptionsModifiable page = node.Tag as IOptionsModifiable;
			string[] nodePath = node.FullPath.Split(new string[] {treeView.PathSeparator}, StringSplitOptions.None);
			OptionsNode branch = node.Parent as OptionsNode;
			treeView.SelectedNode = branch;
			node.Remove();
			UpdateNodeMenu(branch);
			page.Delete(nodePath);
		}

		private void listBoxProfiles_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if (m_fillingProfiles || listBoxProfiles.SelectedItem == null)
				return;
			m_profiles.ProfileToOptions((string)listBoxProfiles.SelectedItem, this);
			// A different profile refills the tree, which leaves nothing selected.
			if (treeView.SelectedNode == null)
				SelectFirstPage();
			UpdateProfileButtons();
		}

		private void textBoxName_TextChanged(object sender, System.EventArgs e)
		{
			UpdateProfileButtons();
		}

		/// <summary>
		/// Adds the pages' values as a new profile under the typed name; it becomes the shown one.
		/// A page that cannot be read adds nothing and keeps the shown profile.
		/// </summary>
		private void buttonAdd_Click(object sender, System.EventArgs e)
		{
			string oldName = m_profileName;
			try
			{
				m_profileName = textBoxName.Text;
				m_profiles.AddProfile(this);
				FillProfiles();
			}
			catch (Exception ex)
			{
				m_profileName = oldName;
				ShowError(ex);
			}
		}

		/// <summary>
		/// Stores the pages' values in the shown profile.
		/// </summary>
		private void buttonSave_Click(object sender, System.EventArgs e)
		{
			m_profiles.ReplaceProfile(this);
		}

		/// <summary>
		/// Removes the shown profile and shows the first one left.
		/// </summary>
		private void buttonRemove_Click(object sender, System.EventArgs e)
		{
			m_profiles.RemoveProfile(m_profileName);
			m_profiles.ProfileToOptions(m_profiles.GetProfileNameAt(0), this);
			SelectFirstPage();
			FillProfiles();
		}

		/// <summary>
		/// Gives the shown profile the typed name.
		/// </summary>
		private void buttonRename_Click(object sender, System.EventArgs e)
		{
			if (m_profiles.RenameProfile(m_profileName, textBoxName.Text))
				m_profileName = textBoxName.Text;
			FillProfiles();
		}

		private void buttonProfiles_Click(object sender, System.EventArgs e)
		{
			ProfilesShown = !ProfilesShown;
		}
	}
}

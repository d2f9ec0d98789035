// PLACEHOLDER (compile only): replaced by the options-dialog work.
using System;
using System.Windows.Forms;

namespace EegAnalyzersB
{
	public interface IOptionsProfiles
	{
		string GetProfileNameAt(int index);
		void ProfileToOptions(string profileName, OptionsDialog optionsDialog);
		void AddProfile(OptionsDialog optionsDialog);
		bool ReplaceProfile(OptionsDialog optionsDialog);
		bool RemoveProfile(string name);
		bool RenameProfile(string oldName, string newName);
	}

	public interface IOptionsModifiable
	{
		void ChangeNodeLabel(TreeNode parentNode, string label);
		void Delete(string[] nodePath);
		OptionsNode CreateNew(TreeNode node, string nodePath);
		int MaxLimit { get; set; }
	}

	public interface IOptionsAppliable
	{
		void Apply();
	}

	public class OptionsNode : TreeNode
	{
		public ContextMenuType MenuType = ContextMenuType.None;
		public bool LabelEdit = false;
		public OptionsNode(string text) : base(text) { }
		public OptionsNode(Control page) : base(page.Tag as string) { Tag = page; }
		public OptionsNode(string text, Control templatePage) : base(text) { Tag = templatePage; }
	}

	public class OptionsDialog : Form
	{
		private TreeView m_treeView = new TreeView();
		public bool ProfilesShown = false;
		public string ProfileName = null;
		public OptionsDialog(EegAnalyzer analyzer, RunAnalyzerState state, OptionsDialogMode mode) { }
		public TreeView TreeView { get { return m_treeView; } }
		public void Clear() { m_treeView.Nodes.Clear(); }
		public void AddBranchNode(OptionsNode node) { m_treeView.Nodes.Add(node); }
		public void AddLeafNode(OptionsNode node) { m_treeView.Nodes.Add(node); }
		public void Apply() { }
		public void StartupScreen_Remove() { }
	}
}

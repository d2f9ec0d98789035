using System;
using System.Windows.Forms;

namespace EegAnalyzersB
{
	/// <summary>
	/// A node of the OptionsDialog tree. A page node carries its page control in Tag and takes
	/// its text from the page's Tag; a branch node has a text and, for a Created branch, the
	/// template page that makes new entries.
	/// </summary>
	public class OptionsNode : TreeNode
	{
		private ContextMenuType m_menuType = ContextMenuType.None;
		private bool m_labelEdit = false;

		public OptionsNode(string text) : base(text)
		{
		}

		public OptionsNode(Control page) : base(page.Tag as string)
		{
			Tag = page;
		}

		public OptionsNode(string text, Control templatePage) : base(text)
		{
			Tag = templatePage;
		}

		/// <summary>
		/// Created: the node's context menu adds entries; Deleted: it deletes the node.
		/// </summary>
		public ContextMenuType MenuType
		{
			get { return m_menuType; }
			set { m_menuType = value; }
		}

		/// <summary>
		/// Whether the user may rename the node in the tree.
		/// </summary>
		public bool LabelEdit
		{
			get { return m_labelEdit; }
			set { m_labelEdit = value; }
		}
	}
}

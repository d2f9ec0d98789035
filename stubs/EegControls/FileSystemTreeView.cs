// Stand-in for the maker's EegControls.FileSystemTreeView (its EegControls library cannot be had):
// a TreeView of a folder's subfolders and, with ShowFiles, its files.
using System;
using System.IO;
using System.Windows.Forms;

namespace EegControls
{
	public class FileSystemTreeView : TreeView
	{
		private bool m_showFiles = false;
		public bool ShowFiles
		{
			get { return m_showFiles; }
			set { m_showFiles = value; }
		}

		/// <summary>
		/// Replaces the tree with one root node named after the folder (a drive root keeps its
		/// name without the separator, "C:"), holding the whole folder tree below it.
		/// </summary>
		public void Load(string folderPath)
		{
			string name = Path.GetFileName(folderPath);
			if (name == "")
				name = folderPath.TrimEnd('\\', '/');
			BeginUpdate();
			Nodes.Clear();
			TreeNode root = new TreeNode(name);
			AddChildren(root, folderPath);
			Nodes.Add(root);
			root.Expand();
			EndUpdate();
		}

		/// <summary>
		/// Folders first, then files, each in name order.
		/// </summary>
		private void AddChildren(TreeNode node, string folderPath)
		{
			string[] folders = Directory.GetDirectories(folderPath);
			Array.Sort(folders);
			foreach (string folder in folders)
			{
				TreeNode child = new TreeNode(Path.GetFileName(folder));
				AddChildren(child, folder);
				node.Nodes.Add(child);
			}
			if (!m_showFiles)
				return;
			string[] files = Directory.GetFiles(folderPath);
			Array.Sort(files);
			foreach (string file in files)
				node.Nodes.Add(new TreeNode(Path.GetFileName(file)));
		}
	}
}

// PLACEHOLDER (compile only): replaced by the Exam Combiner work.
using System.Windows.Forms;

namespace EegControls
{
	public class FileSystemTreeView : TreeView
	{
		public bool ShowFiles = false;
		public void Load(string path) { }
	}
}

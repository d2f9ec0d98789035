using System;
using System.Windows.Forms;

namespace EegAnalyzersB
{
	/// <summary>
	/// The analyzer side of a Profiles mode OptionsDialog: the dialog lists, shows and edits
	/// named profiles through it. Every call works on the analyzer's settings copy.
	/// </summary>
	public interface IOptionsProfiles
	{
		/// <summary>
		/// The name of the profile at index, or null past the last one.
		/// </summary>
		string GetProfileNameAt(int index);

		/// <summary>
		/// Fills the dialog's tree with the named profile and makes it the current one.
		/// </summary>
		void ProfileToOptions(string profileName, OptionsDialog optionsDialog);

		/// <summary>
		/// Adds a profile made from the dialog's pages, named by its ProfileName.
		/// </summary>
		void AddProfile(OptionsDialog optionsDialog);

		/// <summary>
		/// Replaces the profile named by the dialog's ProfileName with one made from its pages;
		/// false when no profile has that name.
		/// </summary>
		bool ReplaceProfile(OptionsDialog optionsDialog);

		bool RemoveProfile(string name);

		bool RenameProfile(string oldName, string newName);
	}

	/// <summary>
	/// A page whose entries the user adds, renames and deletes in the tree: the template page of
	/// a Created branch makes new entries, the page of a Deleted node renames and drops itself.
	/// </summary>
	public interface IOptionsModifiable
	{
		void ChangeNodeLabel(TreeNode parentNode, string label);

		void Delete(string[] nodePath);

		OptionsNode CreateNew(TreeNode node, string nodePath);

		/// <summary>
		/// How many entries a Created branch may hold.
		/// </summary>
		int MaxLimit { get; set; }
	}

	/// <summary>
	/// A page that writes its controls back into the settings when the dialog's Apply runs.
	/// </summary>
	public interface IOptionsAppliable
	{
		void Apply();
	}
}

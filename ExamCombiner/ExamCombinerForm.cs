/*
 * Lets the user pick a folder, check exam subfolders in a file-system tree, and merge the EEG exam
 * pieces found in them into one numbered sequence inside a single root folder. Browse or Enter
 * loads the tree. Combine takes the first checked node as the root and builds an ExamPiece for
 * each checked direct subfolder. It then sorts the pieces by start time and asks each one to move
 * and renumber its slices into the root. The slice counter field is shared by these steps and
 * passed by reference into each piece, so its final value is the combined slice count. On load, a
 * trial check can close the form.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using System.IO;

namespace ExamCombiner
{
    public class ExamCombinerForm : System.Windows.Forms.Form
    {
        private System.Windows.Forms.FolderBrowserDialog folderBrowserDialog1;
        private System.Windows.Forms.Button buttonBrowse;
        private System.Windows.Forms.TextBox textBoxExamRootFolderPath;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Button buttonCombine;
        private System.Windows.Forms.Button buttonClose;
        private EegControls.FileSystemTreeView fileSystemTreeView;
        private System.Windows.Forms.ProgressBar progressBar;
        /// <summary>
        /// Title used for every message box this form shows.
        /// </summary>
        private static string s_Caption = "BNI-1 Exam Combiner 2.0";

        private System.Windows.Forms.Label labelHelp;
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;

        /// <summary>
        /// Running slice number: seeded with the root folder's own slice count, advanced by each
        /// piece through a ref parameter, and finally reported as the number of combined slices.
        /// </summary>
        private int m_currentExamSliceNumber = 0;
        /// <summary>
        /// Sum of slices across all pieces being moved, used as the denominator of the progress
        /// fraction.
        /// </summary>
        private int m_totalNumberOfSlices = 0;


        public ExamCombinerForm()
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();

            // Replaces the designer's help text with a version that has explicit line breaks.
            labelHelp.Text = "Browse to the folder containing exam pieces and then using folders tree\n" +
							 "on the left:\n\n" +
                             "1. Select (put check mark on) root exam folder containing exam subfolders.\n\n" +
                             "2. In the selected folder check subfolders containing the exam pieces.\n\n" +
                             "3. When done with selection and checking push 'Combine' button\n" +
                             "to combine all the exam pieces into the whole exam, which will be\n" +
                             "located in the selected root folder.\n\n"+
                             "NOTICE: only one root exam folder could be selected.";
        }

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
		{
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(ExamCombinerForm));
            this.folderBrowserDialog1 = new System.Windows.Forms.FolderBrowserDialog();
            this.buttonBrowse = new System.Windows.Forms.Button();
            this.textBoxExamRootFolderPath = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.buttonCombine = new System.Windows.Forms.Button();
            this.buttonClose = new System.Windows.Forms.Button();
            this.labelHelp = new System.Windows.Forms.Label();
            this.fileSystemTreeView = new EegControls.FileSystemTreeView();
            this.progressBar = new System.Windows.Forms.ProgressBar();
            this.SuspendLayout();
            // 
            // buttonBrowse
            // 
            this.buttonBrowse.Location = new System.Drawing.Point(352, 26);
            this.buttonBrowse.Name = "buttonBrowse";
            this.buttonBrowse.Size = new System.Drawing.Size(112, 24);
            this.buttonBrowse.TabIndex = 0;
            this.buttonBrowse.Text = "Browse...";
            this.buttonBrowse.Click += new System.EventHandler(this.buttonBrowse_Click);
            // 
            // textBoxExamRootFolderPath
            // 
            this.textBoxExamRootFolderPath.Location = new System.Drawing.Point(16, 28);
            this.textBoxExamRootFolderPath.Name = "textBoxExamRootFolderPath";
            this.textBoxExamRootFolderPath.Size = new System.Drawing.Size(328, 20);
            this.textBoxExamRootFolderPath.TabIndex = 1;
            this.textBoxExamRootFolderPath.Text = "";
            this.textBoxExamRootFolderPath.KeyDown += new System.Windows.Forms.KeyEventHandler(this.textBoxExamRootFolderPath_KeyDown);
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(16, 8);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(312, 16);
            this.label1.TabIndex = 5;
            this.label1.Text = "Exam root folder path:";
            // 
            // label2
            // 
            this.label2.Location = new System.Drawing.Point(16, 64);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(104, 16);
            this.label2.TabIndex = 7;
            this.label2.Text = "Select exam folder:";
            // 
            // buttonCombine
            // 
            this.buttonCombine.Location = new System.Drawing.Point(520, 384);
            this.buttonCombine.Name = "buttonCombine";
            this.buttonCombine.Size = new System.Drawing.Size(96, 24);
            this.buttonCombine.TabIndex = 3;
            this.buttonCombine.Text = "Combine";
            this.buttonCombine.Click += new System.EventHandler(this.buttonCombine_Click);
            // 
            // buttonClose
            // 
            this.buttonClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonClose.Location = new System.Drawing.Point(632, 384);
            this.buttonClose.Name = "buttonClose";
            this.buttonClose.Size = new System.Drawing.Size(96, 24);
            this.buttonClose.TabIndex = 4;
            this.buttonClose.Text = "Close";
            this.buttonClose.Click += new System.EventHandler(this.buttonClose_Click);
            // 
            // labelHelp
            // 
            this.labelHelp.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.labelHelp.Font = new System.Drawing.Font("Times New Roman", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((System.Byte)(0)));
            this.labelHelp.Location = new System.Drawing.Point(480, 24);
            this.labelHelp.Name = "labelHelp";
            this.labelHelp.Size = new System.Drawing.Size(280, 344);
            this.labelHelp.TabIndex = 6;
            this.labelHelp.Text = "Using folders tree to the left:               1. Select (put check mark on) root exam folder containing exam subfolders.                                          2. In selected folder check subfolders" +
                " containing the exam pieces.                 3. When done with selection and checking push \'Combine\' button to combine all the ex" +
                "am pieces into the whole exam, which will be located in the selected root folder." +
                "               NOTICE: only one root exam folder could be selected.";
            // 
            // fileSystemTreeView
            // 
            this.fileSystemTreeView.CheckBoxes = true;
            this.fileSystemTreeView.Location = new System.Drawing.Point(16, 82);
            this.fileSystemTreeView.Name = "fileSystemTreeView";
            this.fileSystemTreeView.ShowFiles = true;
            this.fileSystemTreeView.Size = new System.Drawing.Size(448, 328);
            this.fileSystemTreeView.TabIndex = 2;
            // 
            // progressBar
            // 
            this.progressBar.Location = new System.Drawing.Point(120, 68);
            this.progressBar.Name = "progressBar";
            this.progressBar.Size = new System.Drawing.Size(344, 8);
            this.progressBar.TabIndex = 8;
            this.progressBar.Visible = false;
            // 
            // ExamCombinerForm
            // 
            this.AcceptButton = this.buttonCombine;
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.CancelButton = this.buttonClose;
            this.ClientSize = new System.Drawing.Size(776, 422);
            this.Controls.Add(this.progressBar);
            this.Controls.Add(this.fileSystemTreeView);
            this.Controls.Add(this.labelHelp);
            this.Controls.Add(this.buttonClose);
            this.Controls.Add(this.buttonCombine);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.textBoxExamRootFolderPath);
            this.Controls.Add(this.buttonBrowse);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.Name = "ExamCombinerForm";
            this.Text = "BNI-1 Exam Combiner 2.0                                                                                  © Copyright 2005 FenreLin.example";
            this.Load += new System.EventHandler(this.ExamCombinerForm_Load);
            this.ResumeLayout(false);

        }
        #endregion

        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main()
        {
            Application.Run(new ExamCombinerForm());
        }

        /// <summary>
        /// Returns the root folder path, or an empty string when no path is typed, no node is
        /// checked, or the checked root folder cannot be read. Pieces are moved earliest first, and
        /// the user may stop after any piece that reports an error.
        /// </summary>
        private string CombineExamFolders()
        {
            string examRootPath = textBoxExamRootFolderPath.Text;
            if (examRootPath == "") return "";

            TreeNode rootExamNode = GetRootExamNode(fileSystemTreeView.Nodes);
            if (rootExamNode == null) return "";
            string rootPath = CreateFullPath(rootExamNode.FullPath);

            m_currentExamSliceNumber = 0;

            // When the root itself is checked, its slices stay in place and the moved slices are
            // numbered after them; for example, 5 root slices means the first moved slice becomes
            // .005.
            if (Directory.Exists(rootPath) && rootExamNode.Checked)
            {
                ExamPiece rootExamPiece = new ExamPiece(rootPath);
                if (rootExamPiece.exception != null)
                {
                    MessageBox.Show(rootExamPiece.exception.Message, s_Caption);
                    return "";
                }
                m_currentExamSliceNumber = rootExamPiece.slice_names.Length;
            }

            ArrayList examPieces = CreateExamPieces(rootExamNode);
            // Sorting uses ExamPiece.CompareTo, so pieces are ordered by ascending start time.
            examPieces.Sort();
            m_totalNumberOfSlices = 0;
            int initialExamSliceNumber = m_currentExamSliceNumber;
            foreach (ExamPiece examPiece in examPieces)
            {
                m_totalNumberOfSlices += examPiece.NumberOfSlices;
            }
            // i starts at the root's slice count, so i is 0 only for the first piece when the root
            // contributes no slices. That piece is moved with its names unchanged, and every later
            // piece is renumbered.
            for(int i = initialExamSliceNumber; i < examPieces.Count + initialExamSliceNumber; i++)
            {
                ExamPiece examPiece = (ExamPiece)examPieces[i - initialExamSliceNumber];
                Exception exception = examPiece.RenameExamPieceSlicesAndMoveToDirectory(
                    rootPath, i != 0, ref m_currentExamSliceNumber, initialExamSliceNumber, m_totalNumberOfSlices, progressBar);
                if(exception != null)
                {
                    string message = "Errors occured during exam combining process for slices in folder:\n" + examPiece.folder_path +
                        "\n\nLast reported error message: '" + exception.Message + "'\nName of bad file: '" + examPiece.BadFilename + "'\n\nContinue operation?";
                    DialogResult result = MessageBox.Show(message, s_Caption, MessageBoxButtons.YesNo);
                    if(result == DialogResult.No) break;
                }
            }

            return rootPath;
        }

        /// <summary>
        /// Depth-first, pre-order search that returns the first checked node. Nodes under a checked
        /// node are never searched, which is how a single root is chosen.
        /// </summary>
        private TreeNode GetRootExamNode(TreeNodeCollection nodes)
        {
            foreach (TreeNode node in nodes)
            {
                if (node.Checked) return node;
                TreeNode tmpNode = GetRootExamNode(node.Nodes);
                if (tmpNode != null) return tmpNode;
            }
            return null;            
        }

        /// <summary>
        /// Builds a disk path by prefixing the parent of the typed folder to a tree node's
        /// FullPath; for example, typed C:\Exams\P1 gives C:\Exams\ followed by the node path. When
        /// the typed path has no parent, GetDirectoryName returns null and the node path is used
        /// alone.
        /// </summary>
        private string CreateFullPath(string path)
        {
            string res = Path.GetDirectoryName(textBoxExamRootFolderPath.Text);
            if (res == null) res = "";
            else
            {
                res = res.TrimEnd(new char[] { '\\' });
                res += "\\";
            }
            return res + path;
        }

        /// <summary>
        /// Only direct children of the root node are considered. A piece that fails to read stops
        /// the scan but keeps the pieces already gathered, and folders without slices are reported
        /// and skipped.
        /// </summary>
        private ArrayList CreateExamPieces(TreeNode rootNode)
        {
            ArrayList examPieces = new ArrayList();
            TreeNodeCollection nodes = rootNode.Nodes;
            foreach(TreeNode node in nodes)
            {
                string fullPath = CreateFullPath(node.FullPath);
                if(Directory.Exists(fullPath) && node.Checked)
                {
                    ExamPiece examPiece = new ExamPiece(fullPath);
                    if(examPiece.exception != null)
                    {
                        MessageBox.Show(examPiece.exception.Message, s_Caption);
                        break;
                    }
                    if(examPiece.slice_names.Length > 0)
                    {
                        examPieces.Add(examPiece);
                    }
                    else
                    {
                        MessageBox.Show("File '" + fullPath + "'\nhas no supported EEG exams", s_Caption);
                    }
                }
            }
            return examPieces;
        }

        private void buttonBrowse_Click(object sender, System.EventArgs e)
        {
            DialogResult result = folderBrowserDialog1.ShowDialog();
            if (result == DialogResult.OK)
            {
                textBoxExamRootFolderPath.Text = folderBrowserDialog1.SelectedPath;
                fileSystemTreeView.Load(textBoxExamRootFolderPath.Text);
            }
        }

        /// <summary>
        /// The completion message appears even when nothing was combined or the user stopped early;
        /// it simply reports the counter's final value.
        /// </summary>
        private void buttonCombine_Click(object sender, System.EventArgs e)
        {
            progressBar.Visible = true;
            progressBar.Value = 0;
            // Reset here so that an early return from CombineExamFolders, before it resets the
            // counter itself, reports 0 slices.
            m_currentExamSliceNumber = 0;
            string rootFolderPath = CombineExamFolders();
            progressBar.Visible = false;
            string message = m_currentExamSliceNumber.ToString() + " exam slices combined successfully to the directory:\n" + rootFolderPath;
            MessageBox.Show(message, s_Caption);
        }

        private void buttonClose_Click(object sender, System.EventArgs e)
        {
            this.Close();
        }

        private void textBoxExamRootFolderPath_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            // Enter reloads the tree only when the typed directory exists; otherwise the tree is
            // left as it was.
            if (e.KeyData == Keys.Enter)
            {
                if (!Directory.Exists(textBoxExamRootFolderPath.Text))
                {
                    MessageBox.Show("Directory Does Not Exist", "Invalid Directory", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return;
                }
                fileSystemTreeView.Load(textBoxExamRootFolderPath.Text);
            }        
        }

        private void ExamCombinerForm_Load(object sender, System.EventArgs e)
        {
            // Builds the trial checker from the caption, two registry key paths and two numeric
            // settings; the form closes when the check reports an invalid trial.
            EegAnalyzersB.TrialManager trialManager = new EegAnalyzersB.TrialManager(
                s_Caption,
                "SOFTWARE\\CLASSES\\CLSID\\{1DB76255-5515-42a4-8CCC-41F196F3D16F}",
                "SOFTWARE\\CLASSES\\CLSID\\{5EBE4E3F-0E90-45e7-9131-68B28F89F6DF}",
                37985.0,
                20
                );
            bool trialIsValid = trialManager.CheckTrialStatus();
            if(trialIsValid == false) this.Close();
        }        
    }
}

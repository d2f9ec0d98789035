/*
 * Represents one folder holding part of an EEG exam, and moves its slice files into a common root
 * folder under new consecutive numbers. The constructor reads the folder's first .eeg file through
 * EegDataInfo to get the start time, slice names and auxiliary file names. Failures are stored in
 * exception rather than thrown. Pieces sort by start time, earliest first. Each move call advances
 * a caller-owned slice counter, so successive pieces continue numbering from one another.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using EegAnalyzersB;
using System.IO;

namespace ExamCombiner
{
	public class ExamPiece : IComparable
	{
		private System.String m_folder_path;
		public string folder_path
		{
			set{ m_folder_path = value; }
			get{ return m_folder_path; }
		}

		private System.DateTime m_start_time;
		public System.DateTime start_time
		{
			set{ m_start_time = value; }
			get{ return m_start_time; }
		}

		private string[] m_slice_names;
		public string[] slice_names
		{
			set{ m_slice_names = value; }
			get{ return m_slice_names; }
		}

		private string[] m_aux_names;
		public string[] aux_names
		{
			set{ m_aux_names = value; }
			get{ return m_aux_names; }
		}
		
		private string m_root_name;
		public string root_name
		{
			set{m_root_name = value;}
			get{return m_root_name;}
		}

        private Exception m_exception;
        public Exception exception
        {
            get { return m_exception; }
        }

        private string m_badFilename;
        public string BadFilename
        {
            get { return m_badFilename; }
        }

        /// <summary>
        /// Returns 0 for folders with no readable exam, because the constructor initialises the
        /// arrays as empty.
        /// </summary>
        public int NumberOfSlices
        {
            get
            {
                return m_slice_names.Length;
            }
        }

		public ExamPiece(string folderPath)
		{
            m_slice_names = new string[0];
            m_aux_names = new string[0];
            m_exception = null;
            m_badFilename = "";
			folder_path = folderPath;
			// Only the first .eeg file found is read; a folder without one yields a piece with no
			// slices and no exception.
			string[] filePaths = Directory.GetFiles(folderPath, "*.eeg");
			if(filePaths.Length == 0) return;
			string filePath = filePaths[0];
            m_exception = null;
			// The library signals failure by returning null and setting m_exception through the
			// ref parameter.
			EegDataInfo eegDataInfo = EegDataInfo.GetEegDataInfoFromExamFile(filePath, ref m_exception);
			if(eegDataInfo == null) return;
			// TUFF exams are rejected with an exception, and the slice list stays empty.
			if(eegDataInfo.FileFormat == "TUFF")
			{
				m_exception = new Exception("Grass Telefactor format is not supported in this trial version");
				return;
			}

			start_time = eegDataInfo.BeginDateTime;
            root_name = Path.GetFileName(filePath);
			slice_names = eegDataInfo.GetAllSliceNames();
			aux_names = eegDataInfo.GetAllExamAuxFileNames();
		}

        /// <summary>
        /// Moves every file of every slice to rootFolderPath. With doCorrection false the names are
        /// kept. Otherwise each slice gets the next number as a three-digit extension (counter 7
        /// gives .007), and the counter advances once per slice. A failed move does not stop the
        /// loop; only the last exception is returned, and BadFilename names its target.
        /// </summary>
        public Exception RenameExamPieceSlicesAndMoveToDirectory(string rootFolderPath, bool doCorrection, ref int currentExamSliceNumber, int initialExamSliceNumber, int totalNumberOfSlices, ProgressBar progressBar)
        {
            Exception returnException = null;
            m_badFilename = "";
            foreach (string oldSliceName in slice_names)
            {
                string[] currentSliceFileNames = GetAllSliceFiles(oldSliceName);
                // Index 0 of the sorted list is treated as the slice's main file; its old name is
                // later passed to the library after renaming.
                string bniOldPath = currentSliceFileNames[0];
                string bniNewPath = "";

                string oldExt = Path.GetExtension(bniOldPath).ToLower();
                string newSliceName = "." + currentExamSliceNumber.ToString("000");                
                foreach (string currentSliceFileName in currentSliceFileNames)
                {
                    if(doCorrection == false)
                    {
                        try
                        {
                            File.Move(
                            Path.Combine(folder_path, currentSliceFileName),
                            Path.Combine(rootFolderPath, currentSliceFileName)
                            );
                        }
                        catch (Exception e)
                        {
                            returnException = e;
                            m_badFilename = Path.Combine(rootFolderPath, currentSliceFileName);
                        }
                        continue;
                    }

					string newFileName = currentSliceFileName;
                    // For .eeg/.exe slices, the paired .bni keeps its extension and gets the
                    // number inserted before it (a.bni becomes a.007.bni). Other files have the
                    // first occurrence of the old extension replaced (a.eeg becomes a.007).
                    if (oldExt == ".eeg" || oldExt == ".exe")
                    {
                        if (Path.GetExtension(newFileName).ToLower() == ".bni")
                        {
                            newFileName = Path.GetFileNameWithoutExtension(newFileName) + newSliceName + Path.GetExtension(newFileName);
                        }
                        else
                        {
                            newFileName = ReplaceFirst(newFileName, oldExt, newSliceName);
                        }
                    }
                    else
                    {
                        newFileName = ReplaceFirst(newFileName, oldExt, newSliceName);
                    }
                    // Remembers the renamed .bni location so the exam info can be reread from it
                    // after the moves.
                    if (Path.GetExtension(newFileName).ToLower() == ".bni")
                    {
                        bniNewPath = Path.Combine(rootFolderPath, newFileName);
                    }
                    try
                    {
                        File.Move(
                            Path.Combine(folder_path, currentSliceFileName), 
                            Path.Combine(rootFolderPath, newFileName)
                            );
                    }
                    catch (Exception e)
                    {
                        returnException = e;
                        m_badFilename = Path.Combine(rootFolderPath, newFileName);
                    }
                }
                // After renaming, the exam info is reread from the new .bni, and
                // CorrectMpegFileEvents receives the old main file name and the new base name. If
                // no .bni was moved, bniNewPath stays empty and no error is recorded here.
                if(doCorrection == true)
                {
                    Exception exception = null;
                    EegDataInfo eegDataInfo = EegDataInfo.GetEegDataInfoFromExamFile(bniNewPath, ref exception);
                    if (eegDataInfo != null)
                    {
                        Exception tmpException = eegDataInfo.CorrectMpegFileEvents(bniOldPath, Path.GetFileNameWithoutExtension(bniOldPath) + newSliceName);
                        if(tmpException != null)
                        {
                            returnException = tmpException;
                            m_badFilename = bniNewPath;
                        }
                    }
                    else if (bniNewPath != "")
                    {
                        returnException = exception;
                        m_badFilename = bniNewPath;
                    }
                }
                currentExamSliceNumber++;
                // Progress is the share of all pieces' slices moved so far; for example, with a
                // range of 0–100, 40 slices in total and 10 moved, the value is 25.
                progressBar.Value = (currentExamSliceNumber - initialExamSliceNumber) * (progressBar.Maximum - progressBar.Minimum) / totalNumberOfSlices;
            }
            return returnException;
        }

        /// <summary>
        /// Only the first match, in any case, is replaced; if there is no match, src is returned
        /// unchanged.
        /// </summary>
        private static string ReplaceFirst(string src, string what, string to)
        {
            int where = src.IndexOf(what, StringComparison.OrdinalIgnoreCase);
            if (where == -1) return src;
            return src.Substring(0, where) + to + src.Substring(where + what.Length);
        }

        /// <summary>
        /// Collects the file names belonging to one slice: files matching its name plus any
        /// extension, the paired .bni for .eeg/.exe slices, and with the first slice the exam's
        /// auxiliary files.
        /// </summary>
        private string[] GetAllSliceFiles(string sliceName)
        {
			// Returns bare file names, not full paths, so callers combine them with the source or
			// target folder themselves.
			string[] sliceFiles = Directory.GetFiles(folder_path, sliceName + ".*");
			Array.Sort(sliceFiles);
			ArrayList fileNames = new ArrayList();
			foreach(string sliceFile in sliceFiles)
			{
				fileNames.Add(Path.GetFileName(sliceFile));
			}
			string ext = Path.GetExtension(sliceName).ToLower();
			if(ext == ".eeg" || ext == ".exe")
			{

				string bni_file = Path.Combine(folder_path, Path.ChangeExtension(sliceName, ".bni"));
                if (File.Exists(bni_file))
                {
					fileNames.Add(Path.GetFileName(bni_file));
                }
			}
			// Auxiliary files are attached only to the first slice, so each one is moved exactly
			// once.
			if(sliceName == slice_names[0]) fileNames.AddRange(aux_names);
			return (string[])fileNames.ToArray(typeof(string));
        }

        /// <summary>
        /// Negating the reversed comparison orders pieces by ascending start time; obj is expected
        /// to be an ExamPiece.
        /// </summary>
        public int CompareTo(Object obj)
        {
            ExamPiece examPiece = obj as ExamPiece;
            return -examPiece.start_time.CompareTo(start_time);
        }
    }
}

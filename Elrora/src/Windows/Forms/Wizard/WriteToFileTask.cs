using System;
using System.Windows.Forms;
using System.IO;

namespace Elrora.Windows.Forms.Wizard{
	/// <summary>
	/// A wizard task that writes data to a file and can roll the change back.
	/// </summary>
	public class WriteToFileTask : Task{
		byte[] _data = null;
		string _filename = null;
		bool _append = true;
		bool _fileExisted = false;
		bool _folderExisted = false;

		public WriteToFileTask(string filename, string data, bool append){
			Filename = filename;
			Data = System.Text.Encoding.Default.GetBytes(data);
			Append = append;
		}

		public string Filename{
			get { return _filename; }
			set{
				if (value == null || value == ""){
					throw new System.ArgumentNullException("Filename");
				}else{
					_filename = System.IO.Path.GetFullPath(value);
				}
			}
		}

		public byte[] Data {
			get { return _data; }
			set { _data = value; }
		}

		public bool Append {
			get { return _append; }
			set { _append = value; }
		}

		//implementation of required Execute method.
		protected override bool Execute(){
			try{
				//record state of things...
				_fileExisted = File.Exists(Filename);
				_folderExisted = Directory.Exists(Path.GetDirectoryName(Filename));

				//create folders if needed
				if (!_folderExisted) Directory.CreateDirectory(Path.GetDirectoryName(Filename));
				//back up file if it exists.
				if (_fileExisted) BackupFile(Filename, false);
			
				//write the file
				using (FileStream fs = new FileStream(Filename, 
					(Append ? FileMode.Append : FileMode.Create), 
					FileAccess.Write, FileShare.None)){
					fs.Write(Data, 0 , Data.Length);
				}
				return true;
			}catch(Exception fileException){
				MessageBox.Show(
					WorkStep, 
					string.Format(System.Globalization.CultureInfo.InvariantCulture,
					"Could not write to {0}: {1}",Filename, fileException.Message),
					"Error", MessageBoxButtons.OK, MessageBoxIcon.Error
				);
				return false;
			}
		}

		protected override bool RollBack(){
			//should only do this stuff if we were able to accomplish Execute first.
			if (!IsComplete) return true;
			
			if (_fileExisted){
				//restore the backup file.
				RestoreFile(Filename);
			}else{
				//remove the file written.
				File.Delete(Filename);
			}
			if (!_folderExisted){
				Directory.Delete(Path.GetDirectoryName(Filename), true);
			}
			return true;
		}

		public override string GetTaskDescription(bool presentTense){
			return String.Format("{0} to file '{1}'", 
				(presentTense ? "Writing" : "Write"), Filename);
		}
	}
}

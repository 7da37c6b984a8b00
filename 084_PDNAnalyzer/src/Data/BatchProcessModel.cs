/*
 * Bindable models for batch simulation runs. Each BatchItemModel holds a config file path, a
 * result text, an enabled flag, a SimulatorManager, and the mesh and CSV result file paths.
 * BatchProcessModel holds the item list and the output folder. The ConfigFilePath, ResultString,
 * Enabled and ResultFolder setters raise a notification only when the value differs, and they pass
 * no name, so the name sent is null.
 */
using PDNAnalyzer.Source_Code;
using System.Collections.Generic;
using System.IO;
using System.Runtime.CompilerServices;

namespace PDNAnalyzer.Data
{
	/// <summary>
	/// This class is related to a result generation, does not exclude results associated with other configurations
	/// </summary>
    public class BatchItemModel:BaseNotifyPropertyChanged
	{
		private string configFilePath;

		public string ConfigFilePath
		{
			get { return configFilePath; }
			set { if (configFilePath != value) { configFilePath = value; RaisePropertyChanged(); } }
		}

		public string ConfigFileName
		{
			// Derived on each read: a path "runs\boardA.cfg" yields "boardA". No separate
			// notification is raised for it when ConfigFilePath changes.
			get {  return Path.GetFileNameWithoutExtension(configFilePath); }
		}


		private string resultString;

		public string ResultString
		{
			get { return resultString; }
			set { if (resultString != value) { resultString = value; RaisePropertyChanged(); } }
		}

		private bool enabled;

		public bool Enabled
		{
			get { return enabled; }
			set { if (enabled != value) { enabled = value; RaisePropertyChanged(); } }
		}

		public SimulatorManager Simulator { get; set; }

		public string MeshFile { get; set; }

		public string CsvFile { get; set; }

		public bool ResultFileExisted
		{
			// True only when both files exist; a null or missing path for either file gives false.
			get { return File.Exists(MeshFile) && File.Exists(CsvFile);}
		}
	}

    public class BatchProcessModel:BaseNotifyPropertyChanged
    {
        /// <summary>
        /// The list instance is never replaced, and adding or removing items raises no
        /// notification.
        /// </summary>
        private List<BatchItemModel> batchItemModels = new List<BatchItemModel>();
		public List<BatchItemModel> BatchItemModels
		{
			get { return this.batchItemModels; }
		}

		private string resultFolder;
		/// <summary>
		/// 仿真结果的输出文件夹
		/// </summary>
		public string ResultFolder
		{
			get { return resultFolder; }
			set { if (resultFolder != value) { resultFolder = value; RaisePropertyChanged(); } }
		}
	}
}

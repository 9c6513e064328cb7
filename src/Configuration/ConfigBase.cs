/*
 * Keeps a settings object of type T in an XML file whose path a subclass puts in
 * ConfigurationFileName. Retrieve builds and saves defaults when the file is missing, and
 * otherwise deserializes it. If reading fails, it deletes the file and calls itself again to
 * rebuild the defaults, and it marks IsFileRecovered. Store serializes Data back and raises
 * ConfigurationChanged. Reads and writes lock the same per-instance object.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using DotNet.Utils.FormsExt;

namespace DotNet.Utils.Configuration {
	public abstract class ConfigBase<T> where T : class, new() {
		public event EventHandler ConfigurationChanged;

		protected string ConfigurationFileName { get; set; }
		/// <summary>
		/// Holds the last loaded or created instance. Assigning it does not save anything until
		/// Store is called.
		/// </summary>
		private T data;

		[Browsable(false)]
		public T Data {
			get {
				return data;
			}
			set {
				data = value;
			}
		}

		private object _fileLock = new object();

		bool isFileRecovered = false;
		public bool IsFileRecovered { get => isFileRecovered; set => isFileRecovered = value; }

		public T Retrieve() {
			IsFileRecovered = false;

			try {
				if (File.Exists(this.ConfigurationFileName) == false) {
					return CreateConfigFile();
				}
			} catch (Exception ex) {
				throw new SystemException("Config file can not be created!", ex);
			}

			try {
				Data = RetrieveData<T>(ConfigurationFileName);
				return Data;
			} catch (Exception) {
				// Just continue on and let the config file get built...
			}

			try {
				File.Delete(ConfigurationFileName);
				var val = Retrieve();
				// The flag is set after the recursive call because that call clears it first.
				isFileRecovered = true;
				return val;
			} catch (Exception ex) {
				throw new SystemException("Unrecoverable configuration error - corrupted configuration file can not be deleted!", ex);
			}
		}

		private T CreateConfigFile() {
			// Init lets a subclass put defaults into the new instance before it is first written.
			Data = Init(new T());
			if (FormExt.IsRunningInDesigner()) //Can't store the file in the desiginer which screws up designer resources...
                {
				return Data;
			}
			StoreData(Data, ConfigurationFileName);
			return Data;
		}

		protected virtual T Init(T instance) {
			return instance;
		}

		public void Store() {
			StoreData(Data, ConfigurationFileName);
			OnConfigurationChanged();
		}
		private TT RetrieveData<TT>(string fileName) {
			lock (_fileLock) {
				XmlSerializer serializer = new XmlSerializer(typeof(TT));

				// Create a new file stream for reading the XML file.
				using (XmlReader reader = XmlReader.Create(fileName)) {
					return (TT)serializer.Deserialize(reader);
				}
			}
		}

		private void StoreData<TT>(TT entries, string fileName) {
			lock (_fileLock) {
				XmlSerializer serializer = new XmlSerializer(typeof(TT));

				// Create a new file stream for writing the XML file.
				using (StreamWriter writer = new StreamWriter(fileName)) {
					serializer.Serialize(writer, entries);
				}
			}
		}

		private void OnConfigurationChanged() {
			ConfigurationChanged?.Invoke(this, null);
		}

		public override string ToString() {
			return string.Empty;
		}
	}
}

/*
 * Loads XML game-data containers from files under Application.dataPath or from Unity Resources
 * text assets, deserializing them with XmlSerializer. Each load first passes the content through
 * Decrypter; if that fails, it logs a note and parses the raw content instead, so both encrypted
 * and plain files load. The loaders catch every error, log it through Debugger and return null.
 * LoadData uses that null as its signal to fall back from the data folder to the bundled resource.
 * Types marked GameDataSerializable are found once by reflection and handed to the serializer, so
 * the XML can name derived classes.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml;
using System.Xml.Serialization;
using WELRENIX.GameData.Crypto;
using WELRENIX.GameData.Serializables;
using UnityEngine;


namespace WELRENIX.GameData
{
	public static class GameDataLoader
	{
		/// <summary>
		/// Null until SupportedTypes is first read, then holds the scan result for the rest of the
		/// run.
		/// </summary>
		private static Type[] m_supportedTypes = null;

		// All types marked as GameDataSerializable, passed to the serializer as extra types
		public static Type[] SupportedTypes
		{
			get
			{
				// The scan runs only once, so assemblies loaded after the first access are never
				// included.
				if (m_supportedTypes == null)
					m_supportedTypes = GetSupportedTypes().ToArray();
				return m_supportedTypes;
			}
		}

		private static IEnumerable<Type> GetSupportedTypes()
		{
			List<Type> types = new List<Type>();
			Type attributeType = typeof(GameDataSerializableAttribute);
			foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
			{
				foreach (Type type in assembly.GetTypes())
				{
					// Passing inherit true, together with the attribute's Inherited = true, also
					// matches subclasses of a marked class; every Action subclass in XmlActions is
					// picked up through the attribute on Action.
					if (type.GetCustomAttributes(attributeType, true).Length > 0)
						types.Add(type);
				}
			}
			return types;
		}

		public static T LoadDataFromFile<T>(string folderPath, string fileNameWithExtension) where T : class, IContainer
		{
			try
			{
				// The extra types let the serializer accept a derived class wherever a base-typed
				// member appears in the XML.
				XmlSerializer serializer = new XmlSerializer(typeof(T), SupportedTypes);
				string folder = Path.Combine(Application.dataPath, folderPath);
				string filePath = Path.Combine(folder, fileNameWithExtension);
				// FileMode.Open throws if the file is missing; the outer catch turns that into a
				// null result.
				using (FileStream stream = new FileStream(filePath, FileMode.Open))
				{
					try
					{
						StreamReader streamReader = new StreamReader(stream);
						// ReadToEnd consumes the stream, and the StreamReader is not disposed, so
						// the stream stays open for the fallback below.
						string xml = Decrypter.Decrypt(streamReader.ReadToEnd());
						using (XmlReader reader = XmlReader.Create(new StringReader(xml)))
						{
							return serializer.Deserialize(reader) as T;
						}
					}
					catch (Exception)
					{
						UnityEngine.Debug.Log("The file \"" + fileNameWithExtension + "\" cannot be decrypted, continuing normally");
						// This catch also covers a failed parse of the decrypted text. Rewinding
						// is required because the earlier read left the position at the end; the
						// raw bytes are then parsed as plain XML.
						stream.Position = 0;
						return serializer.Deserialize(stream) as T;
					}
				}
			}
			catch (Exception ex)
			{
				Debugger.LogException(ex);
				return null;
			}
		}

		/// <summary>
		/// This works like the other file overload, but it uses caller-supplied extra types instead
		/// of SupportedTypes and decrypts directly from the stream.
		/// </summary>
		public static T LoadDataFromFile<T>(string folderPath, string fileNameWithExtension, Type[] extraTypes) where T : class, IContainer
		{
			try
			{
				XmlSerializer serializer = new XmlSerializer(typeof(T), extraTypes);
				string folder = Path.Combine(Application.dataPath, folderPath);
				string filePath = Path.Combine(folder, fileNameWithExtension);
				using (FileStream stream = new FileStream(filePath, FileMode.Open))
				{
					try
					{
						return serializer.Deserialize(Decrypter.Decrypt(stream, true)) as T;
					}
					catch (Exception)
					{
						UnityEngine.Debug.Log("The file \"" + fileNameWithExtension + "\" cannot be decrypted, continuing normally");
						// Decrypt has read from the stream, so it must be rewound before the raw
						// parse.
						stream.Position = 0;
						return serializer.Deserialize(stream) as T;
					}
				}
			}
			catch (Exception ex)
			{
				Debugger.LogException(ex);
				return null;
			}
		}

		public static T LoadDataFromResources<T>(string fileName) where T : class, IContainer
		{
			try
			{
				XmlSerializer serializer = new XmlSerializer(typeof(T), SupportedTypes);
				// Resources.Load takes a path without extension. If the asset is missing,
				// textAsset is null, so textAsset.text throws in both the decrypt attempt and its
				// fallback, and the outer catch returns null.
				TextAsset textAsset = Resources.Load(fileName, typeof(TextAsset)) as TextAsset;
				string xml;
				try
				{
					xml = Decrypter.Decrypt(textAsset.text);
				}
				catch (Exception)
				{
					UnityEngine.Debug.Log("The file \"" + fileName + "\" cannot be decrypted, continuing normally");
					xml = textAsset.text;
				}
				// Only decryption falls back to raw text here; if the decrypted text fails to
				// parse, the outer catch logs it and returns null.
				using (XmlReader reader = XmlReader.Create(new StringReader(xml)))
				{
					return serializer.Deserialize(reader) as T;
				}
			}
			catch (Exception ex)
			{
				Debugger.LogException(ex);
				return null;
			}
		}

		public static T LoadDataFromResources<T>(string directory, string fileName) where T : class, IContainer
		{
			try
			{
				XmlSerializer serializer = new XmlSerializer(typeof(T), SupportedTypes);
				TextAsset textAsset = Resources.Load(directory + "/" + fileName, typeof(TextAsset)) as TextAsset;
				try
				{
					string xml = Decrypter.Decrypt(textAsset.text);
					using (XmlReader reader = XmlReader.Create(new StringReader(xml)))
					{
						return serializer.Deserialize(reader) as T;
					}
				}
				catch (Exception)
				{
					// Unlike the one-argument overload, this catch also covers parsing, so
					// decrypted text that fails to deserialize is retried as raw text.
					UnityEngine.Debug.Log("The file \"" + fileName + "\" cannot be decrypted, continuing normally");
					using (XmlReader reader = XmlReader.Create(new StringReader(textAsset.text)))
					{
						return serializer.Deserialize(reader) as T;
					}
				}
			}
			catch (Exception ex)
			{
				Debugger.LogException(ex);
				return null;
			}
		}

		public static T LoadDataFromResources<T>(string directory, string fileName, Type[] extraTypes) where T : class, IContainer
		{
			try
			{
				// Error handling matches the one-argument overload; only the serializer's extra
				// types come from the caller.
				XmlSerializer serializer = new XmlSerializer(typeof(T), extraTypes);
				TextAsset textAsset = Resources.Load(directory + "/" + fileName, typeof(TextAsset)) as TextAsset;
				string xml;
				try
				{
					xml = Decrypter.Decrypt(textAsset.text);
				}
				catch (Exception)
				{
					UnityEngine.Debug.Log("The file \"" + fileName + "\" cannot be decrypted, continuing normally");
					xml = textAsset.text;
				}
				using (XmlReader reader = XmlReader.Create(new StringReader(xml)))
				{
					return serializer.Deserialize(reader) as T;
				}
			}
			catch (Exception ex)
			{
				Debugger.LogException(ex);
				return null;
			}
		}

		// Loads from the data folder if the file exists there, else falls back to the resources
		public static T LoadData<T>(string directory, string subDirectory, string fileName, string extension) where T : class, IContainer
		{
			// Example: directory "Data", subDirectory "Items", fileName "items", extension ".xml"
			// checks Application.dataPath/Data/Items/items.xml and otherwise loads the resource
			// "Items/items". The resource path drops both directory and extension.
			T data = null;
			string folderPath = Path.Combine(directory, subDirectory);
			string folder = Path.Combine(Application.dataPath, folderPath);
			string fileNameWithExtension = fileName + extension;
			string filePath = Path.Combine(folder, fileNameWithExtension);

			if (File.Exists(filePath))
			{
				try
				{
					data = LoadDataFromFile<T>(folderPath, fileNameWithExtension);
				}
				catch (Exception ex)
				{
					Debugger.LogFormat(Debugger.Severity.Warning, "Unable to load file {0}. Loading default file from resources.", filePath);
					Debugger.LogException(ex);
				}
			}

			// Null here means the file was absent or LoadDataFromFile logged and swallowed an
			// error; either way the resource copy is used. An empty subDirectory goes to the
			// one-argument resource loader, so no leading slash is built.
			if (data == null)
			{
				if (!string.IsNullOrEmpty(subDirectory))
					data = LoadDataFromResources<T>(subDirectory, fileName);
				else
					data = LoadDataFromResources<T>(fileName);
			}
			return data;
		}
	}
}

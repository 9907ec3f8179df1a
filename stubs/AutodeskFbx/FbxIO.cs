// Stand-in for the Autodesk FBX SDK (Autodesk.Fbx): the manager, IO settings, importer (binary and ASCII FBX) and exporter (ASCII FBX).
using System;
using System.Collections.Generic;
using System.IO;

namespace Autodesk.Fbx
{
	public static class Globals
	{
		public const string IOSROOT = "IOSRoot";
		public const string IMP_FBX_MATERIAL = "Import|AdvOptGrp|FileFormat|Fbx|Material";
		public const string IMP_FBX_TEXTURE = "Import|AdvOptGrp|FileFormat|Fbx|Texture";
		public const string IMP_FBX_ANIMATION = "Import|AdvOptGrp|FileFormat|Fbx|Animation";
		public const string IMP_FBX_GLOBAL_SETTINGS = "Import|AdvOptGrp|FileFormat|Fbx|Global_Settings";
		public const string FBXSDK_CURVENODE_COMPONENT_X = "X";
		public const string FBXSDK_CURVENODE_COMPONENT_Y = "Y";
		public const string FBXSDK_CURVENODE_COMPONENT_Z = "Z";
	}

	public class FbxManager : FbxObject
	{
		private FbxIOSettings ioSettings;

		private FbxManager() : base("FbxManager") { }

		public static FbxManager Create() => new FbxManager();

		public void SetIOSettings(FbxIOSettings settings) => ioSettings = settings;

		public FbxIOSettings GetIOSettings() => ioSettings;
	}

	/// <summary>Import and export switches by name; a switch never set counts as on.</summary>
	public class FbxIOSettings : FbxObject
	{
		private readonly Dictionary<string, bool> values = new Dictionary<string, bool>();

		private FbxIOSettings(string name) : base(name) { }

		public static FbxIOSettings Create(FbxManager manager, string name) => new FbxIOSettings(name);

		public void SetBoolProp(string name, bool value) => values[name] = value;

		internal bool GetBoolProp(string name) => !values.TryGetValue(name, out var value) || value;
	}

	public class FbxStatus
	{
		internal string Error = "";

		public string GetErrorString() => Error;
	}

	/// <summary>Reads an FBX file, binary or ASCII, into a scene.</summary>
	public class FbxImporter : FbxObject
	{
		private readonly FbxStatus status = new FbxStatus();
		private string path;
		private FbxIOSettings settings;

		private FbxImporter(string name) : base(name) { }

		public static FbxImporter Create(FbxManager manager, string name) => new FbxImporter(name);

		public FbxStatus GetStatus() => status;

		/// <summary>
		/// The fileFormat argument is ignored, and FbxBinary.Read picks the binary or ASCII form
		/// from the file's header, where the FBX SDK would use the reader that a given format index
		/// names.
		/// </summary>
		public bool Initialize(string fileName, int fileFormat = -1, FbxIOSettings ioSettings = null)
		{
			path = fileName;
			settings = ioSettings;
			if (File.Exists(fileName)) return true;
			status.Error = "File not found: " + fileName;
			return false;
		}

		public bool Import(FbxScene scene)
		{
			try
			{
				// Of the import switches, only the animation one is read. The material, texture
				// and global-settings switches change nothing here, unlike in the FBX SDK
				// importer.
				FbxSceneFile.Read(FbxBinary.Read(File.ReadAllBytes(path)), scene, settings?.GetBoolProp(Globals.IMP_FBX_ANIMATION) ?? true);
				return true;
			}
			catch (Exception exception)
			{
				status.Error = exception.Message;
				return false;
			}
		}
	}

	/// <summary>Writes a scene to a file in FBX's ASCII form.</summary>
	public class FbxExporter : FbxObject
	{
		private readonly FbxStatus status = new FbxStatus();
		private string path;
		private int version = 7400;

		private FbxExporter(string name) : base(name) { }

		public static FbxExporter Create(FbxManager manager, string name) => new FbxExporter(name);

		public FbxStatus GetStatus() => status;

		/// <summary>
		/// The fileFormat argument is ignored and Export always writes the ASCII form, whereas the
		/// FBX SDK writes its binary form when given -1.
		/// </summary>
		public bool Initialize(string fileName, int fileFormat = -1, FbxIOSettings ioSettings = null)
		{
			path = fileName;
			if (!string.IsNullOrEmpty(fileName)) return true;
			status.Error = "No file name given.";
			return false;
		}

		/// <summary>Takes a version name such as "FBX201400" (FBX 7.4).</summary>
		public bool SetFileExportVersion(string versionName)
		{
			switch (versionName)
			{
				case "FBX201100": version = 7200; return true;
				case "FBX201200": case "FBX201300": version = 7300; return true;
				case "FBX201400": version = 7400; return true;
				case "FBX201600": case "FBX201800": case "FBX201900": case "FBX202000": version = 7500; return true;
				default: return false;
			}
		}

		public bool Export(FbxScene scene)
		{
			try
			{
				File.WriteAllText(path, FbxSceneFile.Write(scene, version));
				return true;
			}
			catch (Exception exception)
			{
				status.Error = exception.Message;
				return false;
			}
		}
	}
}

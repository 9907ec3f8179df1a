// Stand-in for the Autodesk FBX SDK (Autodesk.Fbx): the scene, its nodes, geometry and blend shapes.
using System;
using System.Collections.Generic;

namespace Autodesk.Fbx
{
	/// <summary>A named object of a scene; its id is the one it has in the file.</summary>
	public class FbxObject : IDisposable
	{
		private static long nextId = 1000000;
		private readonly string name;
		internal long Id;

		protected FbxObject(string name)
		{
			this.name = name ?? "";
			Id = System.Threading.Interlocked.Increment(ref nextId);
		}

		public string GetName() => name;

		public virtual void Destroy() { }

		public void Dispose() => Destroy();
	}

	public struct FbxVector4
	{
		public double X, Y, Z, W;

		public FbxVector4(double x, double y, double z, double w = 0)
		{
			X = x; Y = y; Z = z; W = w;
		}
	}

	/// <summary>The scene: a root node, global settings, the document information and the animation stacks.</summary>
	public class FbxScene : FbxObject
	{
		private readonly FbxNode rootNode = new FbxNode("RootNode");
		private readonly FbxGlobalSettings globalSettings = new FbxGlobalSettings();
		private readonly FbxDocumentInfo sceneInfo = new FbxDocumentInfo();
		internal readonly List<FbxAnimStack> AnimStacks = new List<FbxAnimStack>();
		internal FbxAnimStack CurrentAnimStack;
		/// <summary>Objects and connections of the file that this stand-in does not model; written back as they were.</summary>
		internal readonly List<FbxAsciiNode> OtherObjects = new List<FbxAsciiNode>();
		internal readonly List<FbxAsciiNode> OtherConnections = new List<FbxAsciiNode>();

		private FbxScene(string name) : base(name)
		{
			rootNode.Id = 0;
		}

		public static FbxScene Create(FbxManager manager, string name) => new FbxScene(name);

		public FbxNode GetRootNode() => rootNode;

		public FbxGlobalSettings GetGlobalSettings() => globalSettings;

		public FbxDocumentInfo GetSceneInfo() => sceneInfo;

		public bool SetCurrentAnimationStack(FbxAnimStack animStack)
		{
			CurrentAnimStack = animStack;
			return true;
		}
	}

	public class FbxNode : FbxObject
	{
		public enum EPivotSet { eSourcePivot, eDestinationPivot }

		internal FbxNode Parent;
		internal readonly List<FbxNode> Children = new List<FbxNode>();
		internal string AttributeType = "Null";
		internal FbxVector4 PreRotation, PostRotation;
		internal FbxGeometry Geometry;
		/// <summary>Properties70 entries of the file that this stand-in does not model.</summary>
		internal readonly List<FbxAsciiNode> OtherProperties = new List<FbxAsciiNode>();

		public readonly FbxPropertyDouble3 LclTranslation;
		public readonly FbxPropertyDouble3 LclRotation;
		internal readonly FbxPropertyDouble3 LclScaling;

		internal FbxNode(string name) : base(name)
		{
			LclTranslation = new FbxPropertyDouble3("Lcl Translation", 0);
			LclRotation = new FbxPropertyDouble3("Lcl Rotation", 0);
			LclScaling = new FbxPropertyDouble3("Lcl Scaling", 1);
		}

		internal void AddChild(FbxNode child)
		{
			child.Parent = this;
			Children.Add(child);
		}

		public int GetChildCount() => Children.Count;

		public FbxNode GetChild(int index) => Children[index];

		public FbxVector4 GetPreRotation(EPivotSet pivotSet) => PreRotation;

		public FbxVector4 GetPostRotation(EPivotSet pivotSet) => PostRotation;

		public FbxGeometry GetGeometry() => Geometry;

		public FbxMesh GetMesh() => Geometry as FbxMesh;

		/// <summary>Removes the node and everything under it from the scene.</summary>
		public override void Destroy()
		{
			Parent?.Children.Remove(this);
			Parent = null;
		}

		internal IEnumerable<FbxNode> Descendants()
		{
			foreach (var child in Children)
			{
				yield return child;
				foreach (var d in child.Descendants()) yield return d;
			}
		}
	}

	/// <summary>A node's geometry: its deformers and, as read from the file, its data.</summary>
	public class FbxGeometry : FbxObject
	{
		internal readonly List<FbxDeformer> Deformers = new List<FbxDeformer>();
		internal FbxAsciiNode Data;

		internal FbxGeometry(string name) : base(name) { }

		public int GetDeformerCount() => Deformers.Count;

		public FbxDeformer GetDeformer(int index) => Deformers[index];

		/// <summary>The index-th blend shape deformer (counting blend shapes only), else null.</summary>
		public FbxBlendShape GetBlendShapeDeformer(int index) { var shapes = Deformers.FindAll(d => d is FbxBlendShape); return index < shapes.Count ? (FbxBlendShape)shapes[index] : null; }
	}

	public class FbxMesh : FbxGeometry
	{
		internal FbxMesh(string name) : base(name) { }
	}

	public class FbxDeformer : FbxObject
	{
		public enum EDeformerType { eUnknown, eSkin, eBlendShape, eVertexCache }

		internal FbxAsciiNode Data;

		internal FbxDeformer(string name) : base(name) { }

		public virtual EDeformerType GetDeformerType() => EDeformerType.eUnknown;
	}

	public class FbxBlendShape : FbxDeformer
	{
		internal readonly List<FbxBlendShapeChannel> Channels = new List<FbxBlendShapeChannel>();

		internal FbxBlendShape(string name) : base(name) { }

		public override EDeformerType GetDeformerType() => EDeformerType.eBlendShape;

		public int GetBlendShapeChannelCount() => Channels.Count;

		public FbxBlendShapeChannel GetBlendShapeChannel(int index) => Channels[index];
	}

	public class FbxBlendShapeChannel : FbxObject
	{
		public readonly FbxPropertyDouble DeformPercent = new FbxPropertyDouble("DeformPercent");
		internal FbxAsciiNode Data;

		internal FbxBlendShapeChannel(string name) : base(name) { }
	}

	public class FbxGlobalSettings
	{
		internal FbxAxisSystem AxisSystem = FbxAxisSystem.MayaYUp;
		internal FbxSystemUnit SystemUnit = FbxSystemUnit.cm;
		internal FbxTime.EMode TimeMode = FbxTime.EMode.eFrames30;

		public void SetAxisSystem(FbxAxisSystem axisSystem) => AxisSystem = axisSystem;

		public void SetSystemUnit(FbxSystemUnit systemUnit) => SystemUnit = systemUnit;

		public void SetTimeMode(FbxTime.EMode timeMode) => TimeMode = timeMode;
	}

	/// <summary>An axis system: which axis is up (0 X, 1 Y, 2 Z), the front axis and the third, each with its sign.</summary>
	public class FbxAxisSystem
	{
		internal readonly int UpAxis, UpAxisSign, FrontAxis, FrontAxisSign, CoordAxis, CoordAxisSign;

		internal FbxAxisSystem(int up, int upSign, int front, int frontSign, int coord, int coordSign)
		{
			UpAxis = up; UpAxisSign = upSign; FrontAxis = front; FrontAxisSign = frontSign; CoordAxis = coord; CoordAxisSign = coordSign;
		}

		public static readonly FbxAxisSystem MayaYUp = new FbxAxisSystem(1, 1, 2, 1, 0, 1);
	}

	/// <summary>A unit of length, as its size in centimetres.</summary>
	public class FbxSystemUnit
	{
		internal readonly double ScaleFactor;

		internal FbxSystemUnit(double scaleFactor) => ScaleFactor = scaleFactor;

		public static readonly FbxSystemUnit cm = new FbxSystemUnit(1);
	}

	/// <summary>A string property of the document information.</summary>
	public class FbxPropertyString
	{
		private string value = "";

		public string GetString() => value;

		public bool Set(string value)
		{
			this.value = value ?? "";
			return true;
		}
	}

	/// <summary>The scene's document information: metadata and the applications that made and last saved it.</summary>
	public class FbxDocumentInfo
	{
		public string mTitle = "", mSubject = "", mAuthor = "", mComment = "";
		public readonly FbxPropertyString Original_ApplicationName = new FbxPropertyString();
		public readonly FbxPropertyString Original_ApplicationVendor = new FbxPropertyString();
		public readonly FbxPropertyString Original_FileName = new FbxPropertyString();
		public readonly FbxPropertyString LastSaved_ApplicationName = new FbxPropertyString();
		public readonly FbxPropertyString LastSaved_ApplicationVendor = new FbxPropertyString();
		public readonly FbxPropertyString LastSaved_ApplicationVersion = new FbxPropertyString();
	}
}

// Stand-in for the Autodesk FBX SDK (Autodesk.Fbx): a scene turned into ASCII FBX elements and back.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Fbx
{
	internal static class FbxSceneFile
	{
		private static readonly string[] Components = { "X", "Y", "Z" };

		private static FbxAsciiNode P(string name, string type, string label, string flags, params object[] values)
			=> new FbxAsciiNode("P", new object[] { name, type, label, flags }.Concat(values).ToArray());

		// ---------------------------------------------------------------- writing

		public static string Write(FbxScene scene, int version)
		{
			var info = scene.GetSceneInfo();
			var header = new FbxAsciiNode("FBXHeaderExtension");
			header.Add("FBXHeaderVersion", 1003L);
			header.Add("FBXVersion", (long)version);
			// A fixed creator text is written, unlike the FBX SDK, which puts its own name and
			// version here.
			header.Add("Creator", "FBX SDK stand-in");
			var sceneInfo = header.Add("SceneInfo", "GlobalInfo::SceneInfo", "UserData");
			sceneInfo.Add("Type", "UserData");
			sceneInfo.Add("Version", 100L);
			var meta = sceneInfo.Add("MetaData");
			meta.Add("Version", 100L);
			meta.Add("Title", info.mTitle);
			meta.Add("Subject", info.mSubject);
			meta.Add("Author", info.mAuthor);
			meta.Add("Comment", info.mComment);
			var infoProps = sceneInfo.Add(new FbxAsciiNode("Properties70") { Children = new List<FbxAsciiNode>() });
			infoProps.Add(P("Original|ApplicationVendor", "KString", "", "", info.Original_ApplicationVendor.GetString()));
			infoProps.Add(P("Original|ApplicationName", "KString", "", "", info.Original_ApplicationName.GetString()));
			infoProps.Add(P("Original|FileName", "KString", "", "", info.Original_FileName.GetString()));
			infoProps.Add(P("LastSaved|ApplicationVendor", "KString", "", "", info.LastSaved_ApplicationVendor.GetString()));
			infoProps.Add(P("LastSaved|ApplicationName", "KString", "", "", info.LastSaved_ApplicationName.GetString()));
			infoProps.Add(P("LastSaved|ApplicationVersion", "KString", "", "", info.LastSaved_ApplicationVersion.GetString()));

			var settings = scene.GetGlobalSettings();
			var global = new FbxAsciiNode("GlobalSettings");
			global.Add("Version", 1000L);
			var globalProps = global.Add(new FbxAsciiNode("Properties70") { Children = new List<FbxAsciiNode>() });
			globalProps.Add(P("UpAxis", "int", "Integer", "", (long)settings.AxisSystem.UpAxis));
			globalProps.Add(P("UpAxisSign", "int", "Integer", "", (long)settings.AxisSystem.UpAxisSign));
			globalProps.Add(P("FrontAxis", "int", "Integer", "", (long)settings.AxisSystem.FrontAxis));
			globalProps.Add(P("FrontAxisSign", "int", "Integer", "", (long)settings.AxisSystem.FrontAxisSign));
			globalProps.Add(P("CoordAxis", "int", "Integer", "", (long)settings.AxisSystem.CoordAxis));
			globalProps.Add(P("CoordAxisSign", "int", "Integer", "", (long)settings.AxisSystem.CoordAxisSign));
			globalProps.Add(P("UnitScaleFactor", "double", "Number", "", settings.SystemUnit.ScaleFactor));
			globalProps.Add(P("TimeMode", "enum", "", "", (long)settings.TimeMode));

			var objects = new FbxAsciiNode("Objects") { Children = new List<FbxAsciiNode>() };
			var connections = new FbxAsciiNode("Connections") { Children = new List<FbxAsciiNode>() };
			var written = new HashSet<long> { 0 };
			var nextId = 900000000L;
			void Connect(long child, long parent, string property = null)
				=> connections.Add(property == null ? new FbxAsciiNode("C", "OO", child, parent) : new FbxAsciiNode("C", "OP", child, parent, property));

			var nodes = scene.GetRootNode().Descendants().ToList();
			var channels = new List<FbxBlendShapeChannel>();
			foreach (var node in nodes)
			{
				var model = objects.Add("Model", node.Id, "Model::" + node.GetName(), node.AttributeType);
				model.Add("Version", 232L);
				var props = model.Add(new FbxAsciiNode("Properties70") { Children = new List<FbxAsciiNode>() });
				props.Add(P("PreRotation", "Vector3D", "Vector", "", node.PreRotation.X, node.PreRotation.Y, node.PreRotation.Z));
				props.Add(P("PostRotation", "Vector3D", "Vector", "", node.PostRotation.X, node.PostRotation.Y, node.PostRotation.Z));
				foreach (var p in new[] { node.LclTranslation, node.LclRotation, node.LclScaling })
					props.Add(P(p.Name, p.Name, "", "A", p.Value[0], p.Value[1], p.Value[2]));
				props.Children.AddRange(node.OtherProperties);
				written.Add(node.Id);
				Connect(node.Id, node.Parent?.Id ?? 0);
				var geometry = node.Geometry;
				if (geometry == null) continue;
				if (geometry.Data != null)
				{
					// Geometry and deformers read from a file go back out as the same elements,
					// with only the id replaced. The FBX SDK instead writes them from its object
					// model.
					geometry.Data.Values[0] = geometry.Id;
					objects.Add(geometry.Data);
				}
				else objects.Add("Geometry", geometry.Id, "Geometry::" + geometry.GetName(), "Mesh").Add("GeometryVersion", 124L);
				written.Add(geometry.Id);
				Connect(geometry.Id, node.Id);
				foreach (var deformer in geometry.Deformers)
				{
					if (deformer.Data != null)
					{
						deformer.Data.Values[0] = deformer.Id;
						objects.Add(deformer.Data);
					}
					else objects.Add("Deformer", deformer.Id, "Deformer::" + deformer.GetName(), "BlendShape").Add("Version", 100L);
					written.Add(deformer.Id);
					Connect(deformer.Id, geometry.Id);
					if (!(deformer is FbxBlendShape blendShape)) continue;
					foreach (var channel in blendShape.Channels)
					{
						var data = channel.Data ?? new FbxAsciiNode("Deformer", channel.Id, "SubDeformer::" + channel.GetName(), "BlendShapeChannel");
						data.Values[0] = channel.Id;
						var percent = data.Child("DeformPercent") ?? data.Add("DeformPercent", 0.0);
						percent.Values.Clear();
						percent.Values.Add(channel.DeformPercent.Value);
						objects.Add(data);
						written.Add(channel.Id);
						Connect(channel.Id, blendShape.Id);
						channels.Add(channel);
					}
				}
			}

			foreach (var other in scene.OtherObjects)
			{
				objects.Add(other);
				written.Add(other.Long(0));
			}
			foreach (var connection in scene.OtherConnections)
				if (written.Contains(connection.Long(1)) && written.Contains(connection.Long(2)))
					connections.Add(connection);

			foreach (var stack in scene.AnimStacks)
			{
				var stackNode = objects.Add("AnimationStack", stack.Id, "AnimStack::" + stack.GetName(), "");
				var stackProps = stackNode.Add(new FbxAsciiNode("Properties70") { Children = new List<FbxAsciiNode>() });
				stackProps.Add(P("LocalStart", "KTime", "Time", "", stack.LocalTimeSpan.Start.Ticks));
				stackProps.Add(P("LocalStop", "KTime", "Time", "", stack.LocalTimeSpan.Stop.Ticks));
				// The reference span is a copy of the local span here, whereas the FBX SDK keeps a
				// separate reference time span on each stack.
				stackProps.Add(P("ReferenceStart", "KTime", "Time", "", stack.LocalTimeSpan.Start.Ticks));
				stackProps.Add(P("ReferenceStop", "KTime", "Time", "", stack.LocalTimeSpan.Stop.Ticks));
				foreach (var layer in stack.Layers)
				{
					objects.Add("AnimationLayer", layer.Id, "AnimLayer::" + layer.GetName(), "").Children = new List<FbxAsciiNode>();
					Connect(layer.Id, stack.Id);
					foreach (var node in nodes)
					foreach (var property in new[] { node.LclTranslation, node.LclRotation, node.LclScaling })
					{
						if (!property.Curves.TryGetValue(layer, out var curves) || curves.Count == 0) continue;
						var curveNodeId = nextId++;
						var curveNode = objects.Add("AnimationCurveNode", curveNodeId, "AnimCurveNode::" + property.Name.Substring(4, 1), "");
						var curveProps = curveNode.Add(new FbxAsciiNode("Properties70") { Children = new List<FbxAsciiNode>() });
						for (var c = 0; c < 3; c++) curveProps.Add(P("d|" + Components[c], "Number", "", "A", property.Value[c]));
						Connect(curveNodeId, layer.Id);
						Connect(curveNodeId, node.Id, property.Name);
						foreach (var pair in curves)
						{
							objects.Add(WriteCurve(pair.Value));
							Connect(pair.Value.Id, curveNodeId, "d|" + pair.Key);
						}
					}
					foreach (var channel in channels)
					{
						var curve = channel.DeformPercent.GetCurve(layer);
						if (curve == null) continue;
						var curveNodeId = nextId++;
						var curveNode = objects.Add("AnimationCurveNode", curveNodeId, "AnimCurveNode::DeformPercent", "");
						curveNode.Add(new FbxAsciiNode("Properties70") { Children = new List<FbxAsciiNode>() })
							.Add(P("d|DeformPercent", "Number", "", "A", channel.DeformPercent.Value));
						Connect(curveNodeId, layer.Id);
						Connect(curveNodeId, channel.Id, "DeformPercent");
						objects.Add(WriteCurve(curve));
						Connect(curve.Id, curveNodeId, "d|DeformPercent");
					}
				}
			}

			var definitions = new FbxAsciiNode("Definitions");
			definitions.Add("Version", 100L);
			definitions.Add("Count", (long)objects.Children.Count);
			foreach (var group in objects.Children.GroupBy(o => o.Name))
				definitions.Add("ObjectType", group.Key).Add("Count", (long)group.Count());

			var takes = new FbxAsciiNode("Takes");
			takes.Add("Current", scene.CurrentAnimStack?.GetName() ?? "");
			return FbxAscii.Write(new[] { header, global, definitions, objects, connections, takes },
				$"; FBX {version / 1000}.{version / 100 % 10}.0 project file");
		}

		private static FbxAsciiNode WriteCurve(FbxAnimCurve curve)
		{
			var node = new FbxAsciiNode("AnimationCurve", curve.Id, "AnimCurve::", "");
			node.Add("Default", curve.Keys.Count > 0 ? (double)curve.Keys[0].Value : 0.0);
			node.Add("KeyVer", 4009L);
			node.Add(FbxAsciiNode.Array("KeyTime", curve.Keys.Select(k => (double)k.Time)));
			node.Add(FbxAsciiNode.Array("KeyValueFloat", curve.Keys.Select(k => (double)k.Value)));
			node.Add(FbxAsciiNode.Array("KeyAttrFlags", curve.Keys.Select(k => (double)k.Flags)));
			node.Add(FbxAsciiNode.Array("KeyAttrDataFloat", curve.Keys.SelectMany(k => new double[]
			{
				k.RightSlope, k.NextLeftSlope,
				(Math.Clamp((int)Math.Round(k.NextLeftWeight * 9999), 0, 9999) << 16) | Math.Clamp((int)Math.Round(k.RightWeight * 9999), 0, 9999),
				0
			})));
			node.Add(FbxAsciiNode.Array("KeyAttrRefCount", curve.Keys.Select(_ => 1.0)));
			return node;
		}

		// ---------------------------------------------------------------- reading

		private static string ObjectName(FbxAsciiNode node)
		{
			var name = node.String(1) ?? "";
			var separator = name.IndexOf("::", StringComparison.Ordinal);
			return separator >= 0 ? name.Substring(separator + 2) : name;
		}

		private static double[] Vector(Dictionary<string, FbxAsciiNode> props, string name, double fallback)
			=> props.TryGetValue(name, out var p) ? new[] { p.Number(4), p.Number(5), p.Number(6) } : new[] { fallback, fallback, fallback };

		public static void Read(List<FbxAsciiNode> file, FbxScene scene, bool importAnimation)
		{
			var info = scene.GetSceneInfo();
			var sceneInfo = file.FirstOrDefault(n => n.Name == "FBXHeaderExtension")?.Child("SceneInfo");
			if (sceneInfo != null)
			{
				var meta = sceneInfo.Child("MetaData");
				info.mTitle = meta?.Child("Title")?.String(0) ?? "";
				info.mSubject = meta?.Child("Subject")?.String(0) ?? "";
				info.mAuthor = meta?.Child("Author")?.String(0) ?? "";
				info.mComment = meta?.Child("Comment")?.String(0) ?? "";
				var props = sceneInfo.Properties();
				string Text(string name) => props.TryGetValue(name, out var p) ? p.String(4) ?? "" : "";
				info.Original_ApplicationVendor.Set(Text("Original|ApplicationVendor"));
				info.Original_ApplicationName.Set(Text("Original|ApplicationName"));
				info.Original_FileName.Set(Text("Original|FileName"));
				info.LastSaved_ApplicationVendor.Set(Text("LastSaved|ApplicationVendor"));
				info.LastSaved_ApplicationName.Set(Text("LastSaved|ApplicationName"));
				info.LastSaved_ApplicationVersion.Set(Text("LastSaved|ApplicationVersion"));
			}
			var global = file.FirstOrDefault(n => n.Name == "GlobalSettings")?.Properties();
			if (global != null)
			{
				int Int(string name, int fallback) => global.TryGetValue(name, out var p) ? (int)p.Number(4) : fallback;
				var settings = scene.GetGlobalSettings();
				settings.SetAxisSystem(new FbxAxisSystem(Int("UpAxis", 1), Int("UpAxisSign", 1), Int("FrontAxis", 2),
					Int("FrontAxisSign", 1), Int("CoordAxis", 0), Int("CoordAxisSign", 1)));
				settings.SetSystemUnit(new FbxSystemUnit(global.TryGetValue("UnitScaleFactor", out var unit) ? unit.Number(4) : 1));
				settings.SetTimeMode((FbxTime.EMode)Int("TimeMode", (int)FbxTime.EMode.eFrames30));
			}

			var known = new Dictionary<long, object> { [0] = scene.GetRootNode() };
			var dropped = new HashSet<long>();
			var curveNodes = new Dictionary<long, (FbxAnimLayer layer, object target, string property, Dictionary<string, FbxAnimCurve> curves)>();
			// Only these objects become scene objects here: models, meshes, blend-shape, skin and
			// channel deformers, and animation objects. Any other object, such as a material or a
			// texture, stays a raw element in OtherObjects, where the FBX SDK importer would build
			// an object for it.
			foreach (var o in file.FirstOrDefault(n => n.Name == "Objects")?.Children ?? new List<FbxAsciiNode>())
			{
				var id = o.Long(0);
				var type = o.String(2);
				switch (o.Name)
				{
					case "Model":
						var props = o.Properties();
						var node = new FbxNode(ObjectName(o)) { Id = id, AttributeType = type ?? "Null" };
						var pre = Vector(props, "PreRotation", 0);
						var post = Vector(props, "PostRotation", 0);
						node.PreRotation = new FbxVector4(pre[0], pre[1], pre[2]);
						node.PostRotation = new FbxVector4(post[0], post[1], post[2]);
						Array.Copy(Vector(props, "Lcl Translation", 0), node.LclTranslation.Value, 3);
						Array.Copy(Vector(props, "Lcl Rotation", 0), node.LclRotation.Value, 3);
						Array.Copy(Vector(props, "Lcl Scaling", 1), node.LclScaling.Value, 3);
						foreach (var pair in props)
							if (pair.Key != "PreRotation" && pair.Key != "PostRotation" && !pair.Key.StartsWith("Lcl ")) node.OtherProperties.Add(pair.Value);
						known[id] = node;
						break;
					case "Geometry" when type == "Mesh":
						known[id] = new FbxMesh(ObjectName(o)) { Id = id, Data = o };
						break;
					case "Deformer" when type == "BlendShape":
						known[id] = new FbxBlendShape(ObjectName(o)) { Id = id, Data = o };
						break;
					// A skin becomes a plain FbxDeformer, so GetDeformerType gives eUnknown,
					// unlike the FBX SDK, where it is an FbxSkin that reports eSkin.
					case "Deformer" when type == "Skin":
						known[id] = new FbxDeformer(ObjectName(o)) { Id = id, Data = o };
						break;
					case "Deformer" when type == "BlendShapeChannel":
						var channel = new FbxBlendShapeChannel(ObjectName(o)) { Id = id, Data = o };
						channel.DeformPercent.Value = o.Child("DeformPercent")?.Number(0) ?? 0;
						known[id] = channel;
						break;
					case "AnimationStack":
					case "AnimationLayer":
					case "AnimationCurveNode":
					case "AnimationCurve":
						if (!importAnimation) { dropped.Add(id); break; }
						known[id] = ReadAnimationObject(o, scene, id, curveNodes);
						break;
					default:
						scene.OtherObjects.Add(o);
						break;
				}
			}

			var otherIds = new HashSet<long>(scene.OtherObjects.Select(o => o.Long(0)));
			foreach (var c in file.FirstOrDefault(n => n.Name == "Connections")?.All("C") ?? Enumerable.Empty<FbxAsciiNode>())
			{
				long childId = c.Long(1), parentId = c.Long(2);
				if (dropped.Contains(childId) || dropped.Contains(parentId)) continue;
				known.TryGetValue(childId, out var child);
				known.TryGetValue(parentId, out var parent);
				switch (child)
				{
					case FbxNode node when parent is FbxNode parentNode && node.Parent == null:
						parentNode.AddChild(node);
						continue;
					case FbxGeometry geometry when parent is FbxNode owner:
						owner.Geometry = geometry;
						continue;
					case FbxDeformer deformer when parent is FbxGeometry geometry:
						geometry.Deformers.Add(deformer);
						continue;
					case FbxBlendShapeChannel channel when parent is FbxBlendShape blendShape:
						blendShape.Channels.Add(channel);
						continue;
					case FbxAnimLayer layer when parent is FbxAnimStack stack:
						stack.AddMember(layer);
						continue;
					case long curveNodeId when curveNodes.ContainsKey(curveNodeId):
						var entry = curveNodes[curveNodeId];
						if (parent is FbxAnimLayer animLayer) entry.layer = animLayer;
						else if (parent != null && c.String(3) != null) { entry.target = parent; entry.property = c.String(3); }
						curveNodes[curveNodeId] = entry;
						continue;
					case FbxAnimCurve curve when parent is long ownerId && curveNodes.ContainsKey(ownerId) && c.String(3) != null:
						curveNodes[ownerId].curves[c.String(3).Replace("d|", "")] = curve;
						continue;
				}
				if ((child != null || otherIds.Contains(childId)) && (parent != null || otherIds.Contains(parentId)))
					scene.OtherConnections.Add(c);
			}

			foreach (var node in known.Values.OfType<FbxNode>())
				if (node.Parent == null && node != scene.GetRootNode()) scene.GetRootNode().AddChild(node);

			foreach (var (layer, target, property, curves) in curveNodes.Values)
			{
				if (layer == null) continue;
				if (target is FbxBlendShapeChannel channel && curves.TryGetValue("DeformPercent", out var percent))
					channel.DeformPercent.Curves[layer] = percent;
				if (!(target is FbxNode node)) continue;
				var animated = property == "Lcl Translation" ? node.LclTranslation : property == "Lcl Rotation" ? node.LclRotation : property == "Lcl Scaling" ? node.LclScaling : null;
				if (animated == null) continue;
				foreach (var pair in curves) animated.GetCurve(layer, pair.Key, true);
				foreach (var pair in curves) animated.Curves[layer][pair.Key] = pair.Value;
			}
			if (importAnimation) scene.CurrentAnimStack = scene.AnimStacks.FirstOrDefault();
		}

		/// <summary>An animation object: stacks and layers become scene objects, a curve node is returned as its id.</summary>
		private static object ReadAnimationObject(FbxAsciiNode o, FbxScene scene, long id,
			Dictionary<long, (FbxAnimLayer, object, string, Dictionary<string, FbxAnimCurve>)> curveNodes)
		{
			switch (o.Name)
			{
				case "AnimationStack":
					var stack = FbxAnimStack.Create(scene, ObjectName(o));
					stack.Id = id;
					var props = o.Properties();
					long Ticks(string name) => props.TryGetValue(name, out var p) ? p.Long(4) : 0;
					stack.SetLocalTimeSpan(new FbxTimeSpan(new FbxTime(Ticks("LocalStart")), new FbxTime(Ticks("LocalStop"))));
					return stack;
				case "AnimationLayer":
					var layer = FbxAnimLayer.Create(scene, ObjectName(o));
					layer.Id = id;
					return layer;
				case "AnimationCurveNode":
					curveNodes[id] = (null, null, null, new Dictionary<string, FbxAnimCurve>());
					return id;
				default:
					var curve = new FbxAnimCurve { Id = id };
					var times = o.Child("KeyTime")?.Numbers() ?? new double[0];
					var values = o.Child("KeyValueFloat")?.Numbers() ?? new double[0];
					var flags = o.Child("KeyAttrFlags")?.Numbers() ?? new double[0];
					var data = o.Child("KeyAttrDataFloat")?.Numbers() ?? new double[0];
					var counts = o.Child("KeyAttrRefCount")?.Numbers() ?? new double[0];
					int attribute = 0, used = 0;
					for (var k = 0; k < times.Length && k < values.Length; k++)
					{
						if (attribute < counts.Length && used >= counts[attribute]) { attribute++; used = 0; }
						used++;
						var d = attribute * 4 + 3 < data.Length ? data.Skip(attribute * 4).Take(4).ToArray() : new double[4];
						var weights = (int)d[2];
						curve.Keys.Add(new FbxAnimCurveKey
						{
							Time = (long)times[k],
							Value = (float)values[k],
							Flags = attribute < flags.Length ? (int)flags[attribute] : 0,
							RightSlope = (float)d[0],
							NextLeftSlope = (float)d[1],
							RightWeight = (weights & 0xFFFF) / 9999f,
							NextLeftWeight = ((weights >> 16) & 0xFFFF) / 9999f
						});
					}
					return curve;
			}
		}
	}
}

/*
 * Extension helpers over the schematic server API. They get the SCH server and open documents, and
 * both of those throw on failure. They walk a container's children through a server iterator, and
 * Iterate is the core that IterateFirstLevel, IterateAllLevels and GetPins build on. They also
 * turn locations, polylines and pins into System.Drawing points and geometry segments.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Text;
using Melnotro.Comparison.Geometry;
using Melnotro.Comparison.Sch.Converters;
using RT_ClientServerInterface;
using rt_basic;
using Rt_Schematic;
using RT_Workspace;

namespace Melnotro.Comparison.Sch
{
	public static class Helper
	{
		public static Point ToPoint(this TLocation location)
		{
			return new Point(location.X, location.Y);
		}

		public static ISch_ServerInterface GetSchServer(this IClient client)
		{
			// Throws when the client has no "SCH" module, or when that module is not a schematic
			// server interface.
			if (client.GetServerModuleByName("SCH") is ISch_ServerInterface schServer)
				return schServer;
			
			throw new System.Exception("Failed to get SCH server");
		}

		public static IServerDocument OpenNewSchDocument(this IClient client, string documentPath)
		{
			var serverDocument = client.OpenNewDocument("SCH", documentPath, string.Empty, false);
			
			if (serverDocument == null)
				throw new System.Exception("Could not open document \"" + documentPath + "\"");

			return serverDocument;
		}

		public static ISch_Document GetSchDocument(this ISch_ServerInterface schServer, string documentPath)
		{
			return schServer.GetSchDocumentByPathWrapped(documentPath);
		}

		/// <summary>
		/// The body is a lazy iterator, so the server iterator is created only when enumeration
		/// starts. The finally block destroys it when enumeration ends or when the enumerator is
		/// disposed, as foreach does.
		/// </summary>
		public static IEnumerable<ISch_BasicContainer> Iterate(this ISch_BasicContainer container, TIterationDepth depth, params TObjectId[] objectIds)
		{
			var iterator = container.SchIterator_Create();
			try
			{
				// With no object ids, no filter is added and objects of every kind are returned.
				if (objectIds.Length > 0)
				{
					var objectSet = new TObjectSet(objectIds);
					iterator.AddFilter_ObjectSet(ref objectSet);
				}

				iterator.SetState_IterationDepth(depth);
				var obj = iterator.FirstSchObject();
				while (obj != null) 
				{
					yield return obj;
					obj = iterator.NextSchObject();
				}
			}
			finally
			{
				container.SchIterator_Destroy(ref iterator);
			}
		}

		public static IEnumerable<ISch_BasicContainer> IterateFirstLevel(this ISch_BasicContainer container, params TObjectId[] objectIds)
		{
			return container.Iterate(TIterationDepth.eIterateFirstLevel, objectIds);
		}

		public static IEnumerable<ISch_BasicContainer> IterateAllLevels(this ISch_BasicContainer container, params TObjectId[] objectIds)
		{
			return container.Iterate(TIterationDepth.eIterateAllLevels, objectIds);
		}

		public static string GetDocumentFullPath(this IProject project, string documentFileName)
		{
			var logicalDocumentCount = project.DM_LogicalDocumentCount();
			// Returns the full path of the first logical document whose file name matches exactly,
			// using a case-sensitive comparison. Returns null when none matches.
			for (var j = 0; j < logicalDocumentCount; j++)
			{
				var document = project.DM_LogicalDocuments(j);
				if (string.Equals(document.DM_FileName(), documentFileName))
					return document.DM_FullPath();
			}

			return null;
		}

		public static string ToString(this ISch_Polygon polygon)
		{
			var text = new StringBuilder();
			var verticesCount = polygon.GetState_VerticesCount();
			// Vertex indices run from 1 to the count. Each vertex's text is appended with no
			// separator.
			for (var vertex = 1; vertex <= verticesCount; vertex++)
			{
				var location = polygon.GetState_Vertex(vertex);
				text.Append(SchLocationConverter.ToString(location));
			}
			return text.ToString();
		}

		public static IEnumerable<Segment> ToSegmentList(this ISch_BasicPolyline line)
		{
			var segments = new List<Segment>();
			var verticesCount = line.GetState_VerticesCount();
			// Joins each vertex to the next one, so n vertices give n−1 segments. For example, 4
			// vertices give 3 segments, and fewer than 2 give an empty list.
			for (var vertex = 1; vertex < verticesCount; vertex++)
			{
				var point1 = line.GetState_Vertex(vertex).ToPoint();
				var point2 = line.GetState_Vertex(vertex + 1).ToPoint();
				segments.Add(new Segment(point1, point2));
			}
			return segments;
		}

		public static IEnumerable<ISch_Pin> GetPins(this ISch_Component component)
		{
			var componentDisplayMode = component.GetState_DisplayMode();
			// Keeps only the first-level pins that belong to the component's current display mode,
			// so pins drawn for alternate modes are left out.
			return component.IterateFirstLevel(TObjectId.eSchPin).OfType<ISch_Pin>().Where(p => p.GetState_OwnerPartDisplayMode() == componentDisplayMode);
		}

		public static Point GetLocation(this ISch_Pin pin)
		{
			var location = pin.GetState_Location().ToPoint();
			// Moves from the pin's base location by its length along its orientation. For example,
			// a pin at (100,50) with length 30 and eRotate0 gives (130,50). Any other orientation
			// value leaves the location unchanged.
			switch (pin.GetState_Orientation())
			{
				case TRotationBy90.eRotate0:
					location.X += pin.GetState_PinLength();
					break;
				case TRotationBy90.eRotate180:
					location.X -= pin.GetState_PinLength();
					break;
				case TRotationBy90.eRotate90:
					location.Y += pin.GetState_PinLength();
					break;
				case TRotationBy90.eRotate270:
					location.Y -= pin.GetState_PinLength();
					break;
			}
			return location;
		}

		public static string GetUrl(this ISch_Label label)
		{
			// Returns null unless the label is a hyperlink.
			return (label as ISch_Hyperlink)?.GetState_Url();
		}
	}
}

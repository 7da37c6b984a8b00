using System;
using System.Collections.Generic;
using System.Globalization;
using Melnotro.Sch.Base.Utils;
using Melnotro.Sch.DataModel.EngineObjects.BaseObjects;
using Melnotro.Sch.DataModel.EngineObjects.Iterator;
using Melnotro.Sch.DataModel.EngineObjects.Utils;
using Melnotro.Sch.DataModel.EngineObjects.Utils.BoundingRectangle;
using Melnotro.Sch.DataModel.FontManager;
using Melnotro.Sch.DataModel.Objects;
using Melnotro.Sch.DataModel.Preferences;
using Melnotro.Sch.DataModel.Utils;
using Basic;
using rt_basic;
using RT_SchDataModel;
using Rt_Schematic;
using SCHInterfaces;

namespace Melnotro.Sch.DataModel.EngineObjects
{
	/// <summary>
	/// Base for every object drawn on a sheet. Location, colours, owner part and lock state live
	/// on the data object; selection, drawing and error display state live on this object only
	/// and are not saved.
	/// </summary>
	public abstract class SchGraphicalObject : SchBasicContainer, SCHInterfaces.IGraphicalObject, Rt_Schematic.ISch_GraphicalObject
	{
		protected SchGraphicalObject(SchDataGraphicalObject dataObject) : base(dataObject)
		{
		}

		public new SchDataGraphicalObject DataObject => (SchDataGraphicalObject)GetDataObject();

		#region -- Parameters

		/// <summary>
		/// Applies the parameters this object knows; true when any of them was present. The
		/// non-short-circuit | runs every Process call.
		/// </summary>
		protected virtual bool SetFromParameters(Dictionary<string, string> parameters)
		{
			return ParameterUtils.Process(parameters, "Location.X", delegate(int v) { SetState_Location(new TLocation { X = v, Y = GetState_Location().Y }); })
				| ParameterUtils.Process(parameters, "Location.Y", delegate(int v) { SetState_Location(new TLocation { X = GetState_Location().X, Y = v }); })
				| ParameterUtils.Process(parameters, "Color", SetState_Color)
				| ParameterUtils.Process(parameters, "AreaColor", SetState_AreaColor)
				| ParameterUtils.Process(parameters, "GraphicallyLocked", SetState_GraphicallyLocked, GetState_GraphicallyLocked);
		}

		#endregion

		#region -- Location and geometry

		public virtual TLocation GetState_Location()
		{
			return DataObject.GetLocation();
		}

		public virtual void SetState_Location(TLocation location)
		{
			DataObject.SetLocation(location);
		}

		/// <summary>
		/// The point the object turns about; plain objects turn about their location.
		/// </summary>
		public virtual TLocation GetState_CenterLocation()
		{
			return GetState_Location();
		}

		/// <summary>
		/// The location in the owner document's units, e.g. "(100mil, 200mil)".
		/// </summary>
		public string GetState_LocationString()
		{
			TLocation location = GetState_Location();
			TUnitSystem unit = GetOwnerDocumentExt()?.GetState_UnitSystem() ?? SchDataPreferences.Instance.GetDefaultUnitSystem();
			return "(" + UnitConverter.CoordUnitToString(location.X, unit) + ", " + UnitConverter.CoordUnitToString(location.Y, unit) + ")";
		}

		public virtual void MoveByXY(int x, int y)
		{
			TLocation location = GetState_Location();
			location.X += x;
			location.Y += y;
			SetState_Location(location);
		}

		public virtual void MoveToXY(int x, int y)
		{
			SetState_Location(new TLocation { X = x, Y = y });
		}

		public virtual void RotateBy90(TLocation centerLocation, TRotationBy90 rotateBy)
		{
			SetState_Location(GeometryUtils.RotateLocation(centerLocation, rotateBy, GetState_Location()));
		}

		/// <summary>
		/// Mirrors the location about the vertical axis through the given point.
		/// </summary>
		public virtual void Mirror(TLocation axisLocation)
		{
			TLocation location = GetState_Location();
			location.X = 2 * axisLocation.X - location.X;
			SetState_Location(location);
		}

		/// <summary>
		/// Recomputes a size that depends on the text or the font; objects of fixed size keep it.
		/// </summary>
		public virtual void SetState_xSizeySize()
		{
		}

		#endregion

		#region -- Bounding rectangles

		/// <summary>
		/// Objects without an extent of their own report the empty marker rectangle, which the
		/// bounding rectangle classes skip.
		/// </summary>
		public virtual TCoordRect GetState_OwnBoundingRectangle()
		{
			return RtSchematicExt.DefaultMaxMinRect;
		}

		public virtual bool HasOwnBoundingRectangle()
		{
			return true;
		}

		public TCoordRect BoundingRectangle()
		{
			return GetState_OwnBoundingRectangle();
		}

		/// <summary>The object with all its enabled children.</summary>
		public TCoordRect BoundingRectangle_Full()
		{
			return GetState_BoundingRectangle((int)TBoundingRectangleType.brAllEnabledChildren);
		}

		public TCoordRect GetState_BoundingRectangle(int rectangleType)
		{
			TObjectSet objectSet = new TObjectSet();
			return BoundingRectangleFactory.Instance.Create((TBoundingRectangleType)rectangleType, this, ref objectSet).Calculate();
		}

		public virtual void InvalidateBoundsRect(bool withChildren)
		{
			if (!withChildren)
			{
				return;
			}
			for (int i = ObjectsCount() - 1; i >= 0; i--)
			{
				(GetObject(i) as SchGraphicalObject)?.InvalidateBoundsRect(true);
			}
		}

		/// <summary>
		/// Drops a cached text rectangle; objects without one have nothing to drop.
		/// </summary>
		protected virtual void InvalidateTextRect()
		{
		}

		/// <summary>
		/// Iterates the children that have a place on the sheet, to the given depth.
		/// </summary>
		public SchIterator GetSpatialIterator(TLookupDepth depth)
		{
			return new SchIterator(this, depth, SchDataConsts.SpatialObjectSet);
		}

		#endregion

		#region -- Colours and state

		public uint GetState_Color()
		{
			return DataObject.GetColor();
		}

		public void SetState_Color(uint value)
		{
			DataObject.SetColor(value);
		}

		public uint GetState_AreaColor()
		{
			return DataObject.GetAreaColor();
		}

		public void SetState_AreaColor(uint value)
		{
			DataObject.SetAreaColor(value);
		}

		public virtual bool GetState_GraphicallyLocked()
		{
			return DataObject.GetGraphicallyLocked();
		}

		public void SetState_GraphicallyLocked(bool value)
		{
			DataObject.SetGraphicallyLocked(value);
		}

		public int GetState_OwnerPartId()
		{
			return DataObject.GetOwnerPartId();
		}

		public void SetState_OwnerPartId(int value)
		{
			DataObject.SetOwnerPartId(value);
		}

		public int GetState_OwnerPartDisplayMode()
		{
			return DataObject.GetOwnerPartDisplayMode();
		}

		public void SetState_OwnerPartDisplayMode(int value)
		{
			DataObject.SetOwnerPartDisplayMode((byte)value);
		}

		public int GetState_UnionIndex()
		{
			return DataObject.GetUnionIndex();
		}

		/// <summary>
		/// The selection memories (saved selections) the object belongs to, one bit each.
		/// </summary>
		public byte GetState_SelectionMemoryFlags()
		{
			return DataObject.GetSelectionMemoryFlags();
		}

		public bool GetState_Selection()
		{
			return selection;
		}

		/// <summary>
		/// Selecting goes through the document's selection, which sets the flag and tells the
		/// views; an object outside a document only keeps the flag.
		/// </summary>
		public void SetState_Selection(bool value)
		{
			if (GetOwnerDocumentExt()?.GetState_SelectedObjects() is SelectedObjects selectedObjects)
			{
				if (value)
				{
					selectedObjects.Add(this);
				}
				else
				{
					selectedObjects.Delete(this);
				}
				return;
			}
			selection = value;
		}

		public void SetState_SelectionFlag(bool value)
		{
			selection = value;
		}

		public bool GetState_EnableDraw()
		{
			return enableDraw;
		}

		public void SetState_EnableDraw(bool value)
		{
			enableDraw = value;
		}

		/// <summary>
		/// Nothing in the model disables an object, so every object takes part.
		/// </summary>
		public bool GetState_Disabled()
		{
			return false;
		}

		public bool GetState_Dimmed()
		{
			return dimmed;
		}

		public virtual void SetState_Dimmed(bool value)
		{
			dimmed = value;
		}

		public bool GetState_CompilationMasked()
		{
			return compilationMasked;
		}

		public void SetState_CompilationMasked(bool value)
		{
			compilationMasked = value;
		}

		/// <summary>
		/// The model marks no errors on objects: no error kind, text or colour is shown, and no
		/// object is drawn thickened for one.
		/// </summary>
		public RT_Workspace.TErrorKind GetState_ErrorKind()
		{
			return RT_Workspace.TErrorKind.NoError;
		}

		public bool GetState_DisplayError()
		{
			return false;
		}

		public string GetState_ErrorString()
		{
			return string.Empty;
		}

		public uint GetState_ErrorColor()
		{
			return 0;
		}

		public bool GetState_Thickened()
		{
			return false;
		}

		#endregion

		#region -- Text

		/// <summary>
		/// Objects without text return an empty string and ignore a new one.
		/// </summary>
		public override string GetState_Text()
		{
			return string.Empty;
		}

		public virtual void SetState_Text(string text)
		{
		}

		/// <summary>
		/// The text that find and replace searches and rewrites; plain objects use their text.
		/// </summary>
		public virtual string GetState_TextForFindReplace()
		{
			return GetState_Text();
		}

		public virtual void SetState_TextForFindReplace(string value)
		{
			SetState_Text(value);
		}

		/// <summary>
		/// The hint shown for the object under the cursor.
		/// </summary>
		public virtual string GetState_PopupString()
		{
			return GetPopupStringInternal(GetState_DescriptionString());
		}

		/// <summary>
		/// The hint for the object's identifier, with a line saying so when a compile mask removes
		/// the object.
		/// </summary>
		protected string GetPopupStringInternal(string identifier)
		{
			return GetState_CompilationMasked() ? identifier + "\nRemoved by Compilation Mask" : identifier;
		}

		/// <summary>
		/// The font a superscript beside text in the given font is drawn in: the same font at two
		/// thirds of its size.
		/// </summary>
		protected int GetSuperscriptFontIdInternal(int fontId)
		{
			SchDataFontManager fontManager = SchDataFontManager.Instance;
			int size = 0;
			int rotation = 0;
			bool underline = false;
			bool italic = false;
			bool bold = false;
			bool strikeout = false;
			string fontName = string.Empty;
			fontManager.GetFontSpec(fontId, ref size, ref rotation, ref underline, ref italic, ref bold, ref strikeout, ref fontName);
			return fontManager.GetFontID(Math.Max(1, size * 2 / 3), rotation, underline, italic, bold, strikeout, fontName);
		}

		/// <summary>
		/// Increments the text of objects that have one; others are left alone.
		/// </summary>
		public virtual void IncrementString(string incStringA, string incStringB, bool removeLeadingZero)
		{
		}

		#endregion

		#region -- Containers

		/// <summary>
		/// Has the views of the owner document repaint this object.
		/// </summary>
		public virtual void GraphicallyInvalidate()
		{
			GetOwnerDocumentExt()?.GetState_ViewNotifier().Notify_RedrawGrafObject(this);
		}

		/// <summary>
		/// Opens the properties panel as a dialog for this object alone; an object outside a
		/// document has no panel to show.
		/// </summary>
		public override bool Import_FromUser()
		{
			if (GetOwnerDocumentExt() == null)
			{
				return false;
			}
			IPPUtils.ShowPropertiesPanelModalDialog(this);
			return true;
		}

		/// <summary>
		/// Whether a drag of the object pulls the wires attached to it; only connectable objects do.
		/// </summary>
		public virtual bool CanDragWires()
		{
			return false;
		}

		public virtual bool CanDelete()
		{
			return true;
		}

		public void SetEnableDraw(bool value)
		{
			SetState_EnableDraw(value);
		}

		/// <summary>
		/// The hit location only matters to objects with parts of their own; the object as a whole
		/// is selected or deselected.
		/// </summary>
		public virtual void SetSelectionWithHitLocation(bool value, rt_basic.TLocation location)
		{
			SetState_Selection(value);
		}

		public virtual bool IsBusObject()
		{
			return false;
		}

		/// <summary>
		/// Adds the fields that make up the object's identity for hashing, one "Name=Value" entry
		/// each; subclasses add their own after these.
		/// </summary>
		public virtual void AddFieldsToHash(IList<string> parameters)
		{
			AddFieldToHash(parameters, "ObjectId", (int)GetState_ObjectId());
			AddFieldToHash(parameters, "Location.X", GetState_Location().X);
			AddFieldToHash(parameters, "Location.Y", GetState_Location().Y);
			AddFieldToHash(parameters, "Color", GetState_Color());
			AddFieldToHash(parameters, "AreaColor", GetState_AreaColor());
		}

		protected void AddFieldToHash(IList<string> parameters, string name, object value)
		{
			parameters.Add(name + "=" + Convert.ToString(value, CultureInfo.InvariantCulture));
		}

		#endregion

		private bool selection;

		private bool enableDraw = true;

		private bool dimmed;

		private bool compilationMasked;
	}
}

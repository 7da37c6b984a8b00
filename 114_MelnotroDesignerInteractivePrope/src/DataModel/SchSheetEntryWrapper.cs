/*
 * Wraps one schematic sheet entry for a property editor, reading its name, I/O type, colours,
 * arrow kind and text font straight from the entry and sending every change back through injected
 * setters or the group-edit data object. Colour and arrow-kind edits go through SetValue, which
 * runs the change as a domain call, redraws the entry and keeps IsEditing true only for that span.
 * Name and port I/O changes go through the delegates given to the constructor instead. The wrapper
 * lists itself as its only member of Wrappers, so group-edit code that walks Wrappers reaches just
 * this entry. The font wrapper is created on first use and then reused.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.Contracts.Common;
using Melnotro.Designer.InteractiveProperties.Common;
using Melnotro.Designer.InteractiveProperties.DataModel;
using Rt_Schematic;

namespace Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel
{
	public class SchSheetEntryWrapper : BaseExtrernalInterfaceWrapper, ISchFont, ISchSheetEntry, IWrapperGroupEdit<ISchSheetEntry>, INotifyObject, IFontWrapperEditor, IEditingObject
	{
		/// <summary>
		/// Built on first read by GetArrowKinds and cached in a static field, so every wrapper
		/// shares one list of arrow kinds and display labels.
		/// </summary>
		public static IEnumerable<KeyValuePair<TArrowKind, string>> ArrowKinds
		{
			get { return arrowKinds ?? (arrowKinds = GetArrowKinds()); }
		}

		public SchSheetEntryWrapper(object wrappedObject, IWrapperGroupEditDataObject<SchSheetEntryWrapper> dataObject,
			Action<ISch_SheetEntry, string> nameSetter, Action<ISch_SheetEntry, TPortIO> portIoSetter)
			: base(wrappedObject)
		{
			// Name and I/O edits go through these delegates, not the entry's own setters, so the
			// caller decides how those two values are applied.
			this.nameSetter = nameSetter;
			this.portIoSetter = portIoSetter;
			this.dataObject = dataObject;
			// A one-item group holding this wrapper, so group edits applied through Wrappers touch
			// only this entry.
			Wrappers = new[] {this};
		}

		public override string ToString()
		{
			// Without a wrapped entry there is no name to show, so the base class's empty value is
			// returned instead.
			if (WrappedObject == null)
				return EmptyValue;
			return EntryName;
		}

		public void NotifyPropertiesChanged()
		{
			NotifyPropertyChanged("Entry");
			NotifyPropertyChanged("EntryName");
			NotifyPropertyChanged("PortIO");
		}

		private ISch_SheetEntry Entry
		{
			// The `as` cast gives null when the wrapped object is not a sheet entry.
			get { return WrappedObject as ISch_SheetEntry; }
		}

		public string EntryName
		{
			get { return Entry.GetState_Name(); }
			set
			{
				nameSetter(Entry, value);
				NotifyPropertyChanged("EntryName", true);
			}
		}

		public TPortIO PortIO
		{
			get { return Entry.GetState_IOType(); }
			set
			{
				portIoSetter(Entry, value);
				NotifyPropertyChanged("PortIO", true);
			}
		}

		private static readonly Dictionary<TPortIO, string> portIODescription = new Dictionary<TPortIO, string>
		{
			{TPortIO.Bidirectional, "Bidirectional"},
			{TPortIO.Input, "Input"},
			{TPortIO.Output, "Output"},
			{TPortIO.Unspecified, "Unspecified"}
		};

		public string PortIODescription
		{
			// Looks up the label for the current PortIO; a value outside the four keys above makes
			// the dictionary indexer throw KeyNotFoundException.
			get { return portIODescription[PortIO]; }
		}

		public bool IsDefinedValue
		{
			get { return true; }
		}

		public SchFontWrapper Font
		{
			// Created on the first read and kept, so later reads return the same font wrapper.
			get { return font ?? (font = SchFontWrapper.GetFont(this)); }
		}

		/// <summary>An entry's name sits on the entry itself: it has no justification of its own to edit.</summary>
		TextJustification IFontWrapperEditor.TextJustification
		{
			get => TextJustification.Manual;
			set { }
		}

		public IEnumerable<ISchSheetEntry> Wrappers { get; }

		public void Remove()
		{
			dataObject.RemoveWrapper(this);
		}

		public int GetFontId()
		{
			return Entry.GetState_TextFontID();
		}

		public void SetFontId(int fontId)
		{
			// The font id is set inside the data object's domain call, and the entry is redrawn
			// afterwards; IsEditing is not raised here.
			dataObject.InvokeDomainMethod(() =>
			{
				Entry.SetState_TextFontID(fontId);
			});
			Entry.GraphicallyInvalidate();
		}

		public uint GetTextColor()
		{
			return Entry.GetState_TextColor();
		}

		public void SetTextColor(uint textColor)
		{
			// The text colour change runs through the data object's domain call, without the
			// editing flag.
			dataObject.InvokeDomainMethod(() =>
			{
				Entry.SetState_TextColor(textColor);
			});
			Entry.GraphicallyInvalidate();
		}

		public string FontPropertyName
		{
			get { return "Font"; }
		}

		public TArrowKind ArrowKind
		{
			get
			{
				return GetArrowKind();
			}

			set
			{
				// Nothing is written when there is no data object or the arrow kind is unchanged,
				// so no domain call or change notice is made for a repeated value.
				if (dataObject != null && ArrowKind != value)
				{
					SetValue(() => Entry.SetState_ArrowKind(value));

					NotifyPropertyChanged("ArrowKind", true);
				}
			}
		}

		public uint AreaColor
		{
			get { return GetAreaColor(); }

			set
			{
				SetValue(() => Entry.SetState_AreaColor(value));

				NotifyPropertyChanged("AreaColor", true);
			}
		}

		public uint Color
		{
			get { return GetColor(); }

			set
			{
				SetValue(() => Entry.SetState_Color(value));

				NotifyPropertyChanged("Color", true);
			}
		}

		public bool IsEditing
		{
			get { return isEditing; }
		}

		private static IEnumerable<KeyValuePair<TArrowKind, string>> GetArrowKinds()
		{
			return new List<KeyValuePair<TArrowKind, string>>
			{
				new KeyValuePair<TArrowKind, string>(TArrowKind.REV_BLACK, "Block & Triangle"),
				new KeyValuePair<TArrowKind, string>(TArrowKind.REV_HOLLOW, "Triangle"),
				new KeyValuePair<TArrowKind, string>(TArrowKind.REV_OPEN, "Arrow"),
				new KeyValuePair<TArrowKind, string>(TArrowKind.REV_TAIL, "Arrow Tail")
			};
		}

		/// <summary>
		/// Runs a setter as a domain call through the data object and then redraws the entry. The
		/// finally block clears isEditing even when the call throws, so IsEditing is true only
		/// during that span.
		/// </summary>
		protected void SetValue(Action setter)
		{
			try
			{
				isEditing = true;
				dataObject.InvokeDomainMethod(setter);
				Entry.GraphicallyInvalidate();
			}
			finally
			{
				isEditing = false;
			}
		}

		private TArrowKind GetArrowKind()
		{
			return Entry.GetState_ArrowKind();
		}

		private uint GetColor()
		{
			return Entry.GetState_Color();
		}

		private uint GetAreaColor()
		{
			return Entry.GetState_AreaColor();
		}

		private static IEnumerable<KeyValuePair<TArrowKind, string>> arrowKinds;

		private readonly IWrapperGroupEditDataObject<SchSheetEntryWrapper> dataObject;

		private Action<ISch_SheetEntry, string> nameSetter;

		private Action<ISch_SheetEntry, TPortIO> portIoSetter;

		private SchFontWrapper font;

		private bool isEditing;
	}
}

/*
 * Binds a schematic sheet symbol to the properties panel. Each property reads the host symbol
 * live. Each edit goes to the base class's domain-setter helpers, and a change notice is raised
 * after it. Plain symbol states use CallDomainSetter. Edits of the sheet name and file name texts
 * go through WrapAndCallDomainSetter or InvokeDomainMethod, with that text as the target. Sheet
 * entries are read from the symbol once into a wrapper collection; adding or removing an entry
 * drops it, so the next read rebuilds it. Focus and navigation map a nested host object or a
 * parameter name back to the property or row that shows it.
 */
using System;
using System.IO;
using System.Linq;
using Melnotro.Designer.InteractiveProperties.Common;
using Melnotro.Designer.InteractiveProperties.Common.Contracts;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.Providers.SCH.Contract;
using Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel.Contracts;
using Melnotro.Edp.Interfaces.Extensions;
using Rt_Schematic;

namespace Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel
{
    /// <summary>
    /// Properties-panel model for a sheet symbol: its location, border, fill, parameters and the
    /// sheet entries it holds. A name or direction edit of an entry goes back to that entry. Its
    /// designator is the sheet name text and its file name the sheet file name text, each with
    /// its own place, rotation, justification, font and visibility.
    /// </summary>
    public class SchSheetSymbolDataObject : SchRectangularGroupDataObject, ILineStyleDataObject, IFillDataObject,
        ISheetEntriesDataObject, IWrapperGroupEditDataObject<SchSheetEntryWrapper>, IVaultItemRevision,
        INavigableToParameterDataObject
    {
        /// <summary>
        /// Cache of the entry rows. It is null until SheetEntries is first read, and AddEntry and
        /// RemoveWrapper set it back to null so the next read lists the symbol's entries again.
        /// </summary>
        private SchSheetEntryWrapperCollection sheetEntries;
        /// <summary>
        /// Built on the first read of DesignatorFont and then kept for the life of this object.
        /// </summary>
        private SchFontWrapper designatorFont;
        /// <summary>
        /// Built on the first read of FileNameFont and kept afterwards, like designatorFont.
        /// </summary>
        private SchFontWrapper fileNameFont;

        public SchSheetSymbolDataObject() { }

        public SchSheetSymbolDataObject(ISch_SheetSymbol parentObject, IDataObjectHelper DataObjectHelper)
            : base(parentObject, DataObjectHelper) { }

        /// <summary>
        /// Hides the base property with the sheet-symbol view of the same object; it is null when
        /// the wrapped object is of another kind.
        /// </summary>
        protected new ISch_SheetSymbol ParentObject => base.ParentObject as ISch_SheetSymbol;

        public override int ObjectId => (int)TObjectId.eSheetSymbol;

        public string LineStyleName => "Line Style";

        public bool ShowLineStyleVisible => false;

        /// <summary>
        /// Kept only on this object; nothing reads or writes the symbol for it.
        /// </summary>
        public bool IsLineVisible { get; set; } = true;

        public bool ShowLineWidth => true;

        /// <summary>
        /// Read from the symbol on every get. A set hands the value to CallDomainSetter and then
        /// raises the change for this property, and the other symbol states below follow the same
        /// steps.
        /// </summary>
        public TSize LineWidth
        {
            get => ParentObject.GetState_LineWidth();
            set
            {
                CallDomainSetter(val => ParentObject.SetState_LineWidth(val), value);
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Another name for the base Color, so an edit here and an edit of Color change the same
        /// value.
        /// </summary>
        public uint LineColor
        {
            get => Color;
            set => Color = value;
        }

        public bool ShowIsSolid => true;

        public bool IsSolid
        {
            get => ParentObject.GetState_IsSolid();
            set
            {
                CallDomainSetter(val => ParentObject.SetState_IsSolid(val), value);
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Another name for the base AreaColor, so both edit the same fill value.
        /// </summary>
        public uint FillColor
        {
            get => AreaColor;
            set => AreaColor = value;
        }

        /// <summary>The entries on the symbol's first level, read once and kept until an entry is removed.</summary>
        public SchSheetEntryWrapperCollection SheetEntries
        {
            get
            {
                if (sheetEntries == null)
                {
                    // The collection is given this object as its only data object.
                    sheetEntries = new SchSheetEntryWrapperCollection(new IDataObject[] { this });
                    // Each wrapper gets two callbacks, so a row's name or I/O type edit runs on
                    // that row's own entry through InvokeDomainMethod rather than on the symbol.
                    sheetEntries.AddRange(GetEntries().Select(entry => new SchSheetEntryWrapper(entry, this,
                        (e, name) => InvokeDomainMethod(e, () => e.SetState_Name(name)),
                        (e, portIo) => InvokeDomainMethod(e, () => e.SetState_IOType(portIo)))));
                }

                return sheetEntries;
            }
        }

        private ISch_SheetEntry[] GetEntries()
        {
            // No iterator comes back when there is no sheet symbol or the host gives none, and the
            // symbol then counts as having no entries.
            var iterator = ParentObject?.SchIterator_Create();
            if (iterator == null)
            {
                return new ISch_SheetEntry[0];
            }

            try
            {
                // Only sheet entries pass the filter, and only the symbol's direct children are
                // visited.
                var objectSet = new TObjectSet(TObjectId.eSheetEntry);
                iterator.AddFilter_ObjectSet(ref objectSet);
                iterator.SetState_IterationDepth(TIterationDepth.eIterateFirstLevel);
                // ToArray reads every entry here, before the finally block destroys the iterator
                // that the lazy query depends on.
                return iterator.GetSchObjects<ISch_SheetEntry>().ToArray();
            }
            finally
            {
                // Runs on return and on throw, so the iterator created above is always destroyed.
                ParentObject.SchIterator_Destroy(ref iterator);
            }
        }

        public void RemoveWrapper(SchSheetEntryWrapper wrapper)
        {
            // Only a row wrapping a sheet entry is removed; any other wrapper is ignored.
            if (wrapper.WrappedObject is ISch_SheetEntry entry)
            {
                InvokeDomainMethod(() => ParentObject.RemoveSchObject(entry));
                // Dropping the cache makes the next read of SheetEntries list the symbol's entries
                // anew. Both names are raised because Entries returns the same collection.
                sheetEntries = null;
                OnPropertyChanged(nameof(SheetEntries));
                OnPropertyChanged(nameof(Entries));
            }
        }

        /// <summary>The classic panel's name for <see cref="SheetEntries"/>.</summary>
        public SchSheetEntryWrapperCollection Entries => SheetEntries;

        /// <summary>Adds a new sheet entry, made by the host with its defaults, to the symbol.</summary>
        public void AddEntry()
        {
            // Nothing happens when there is no host interface or the factory returns no sheet
            // entry.
            if (SchIntf?.SchObjectFactory(TObjectId.eSheetEntry, TObjectCreationMode.eCreate_Default) is ISch_SheetEntry entry)
            {
                InvokeDomainMethod(() => ParentObject.AddSchObject(entry));
                sheetEntries = null;
                OnPropertyChanged(nameof(SheetEntries));
                OnPropertyChanged(nameof(Entries));
            }
        }

        /// <summary>
        /// Read-only here, so the symbol type cannot be changed through this object.
        /// </summary>
        public TSheetSymbolType SymbolType => ParentObject.GetState_SymbolType();

        public TBusTextStyle TextStyle
        {
            get => ParentObject.GetState_BusTextStyle();
            set
            {
                CallDomainSetter(val => ParentObject.SetState_BusTextStyle(val), value);
                OnPropertyChanged();
            }
        }

        public bool ShowHiddenFields
        {
            get => ParentObject.GetState_ShowHiddenFields();
            set
            {
                CallDomainSetter(val => ParentObject.SetState_ShowHiddenFields(val), value);
                OnPropertyChanged();
            }
        }

        /// <summary>The child sheet's file; a relative file name is taken from the folder of the symbol's document.</summary>
        public string FullPath => ParentObject.GetState_SchSheetFullPath();

        /// <summary>
        /// The three identifiers are read from the symbol on each get.
        /// </summary>
        public virtual string VaultGUID => ParentObject.GetState_VaultGUID();

        public virtual string ItemGUID => ParentObject.GetState_ItemGUID();

        public virtual string RevisionGUID => ParentObject.GetState_RevisionGUID();

        #region Designator (the sheet name text)

        /// <summary>
        /// Fetched from the symbol on each use, so every getter and setter below works on the
        /// symbol's current sheet name text.
        /// </summary>
        private ISch_SheetName SheetName => ParentObject.GetState_SchSheetName();

        public virtual string Designator
        {
            get => SheetName.GetState_Text();
            set
            {
                // The text is passed as the target and the value goes in boxed, so each setter
                // casts it back inside its lambda.
                WrapAndCallDomainSetter(SheetName, val => SheetName.SetState_Text((string)val), value);
                OnPropertyChanged();
            }
        }

        /// <summary>The panel shows visibility while the host stores hidden, so the value is inverted both ways.</summary>
        public virtual bool DesignatorVisible
        {
            get => !SheetName.GetState_IsHidden();
            set
            {
                WrapAndCallDomainSetter(SheetName, val => SheetName.SetState_IsHidden(!(bool)val), value);
                OnPropertyChanged();
            }
        }

        public TextJustification DesignatorJustification
        {
            // Converted between the host's justification and the panel's TextJustification in each
            // direction.
            get => SheetName.GetState_Justification().FromSchTextJustification();
            set
            {
                WrapAndCallDomainSetter(SheetName, val => SheetName.SetState_Justification(TextJustificationHelper.ToSchTextJustification((TextJustification)val)), value);
                OnPropertyChanged();
            }
        }

        public int DesignatorX
        {
            get => SheetName.GetState_Location().X;
            set
            {
                // Only X changes, because the new location keeps the Y read at the time of the
                // write. With the text at (100, 200), setting X to 150 writes (150, 200).
                WrapAndCallDomainSetter(SheetName, val => SheetName.SetState_Location(new rt_basic.TLocation { X = (int)val, Y = SheetName.GetState_Location().Y }), value);
                OnPropertyChanged();
            }
        }

        public int DesignatorY
        {
            get => SheetName.GetState_Location().Y;
            set
            {
                // Mirror of DesignatorX: the X read at the time of the write is kept.
                WrapAndCallDomainSetter(SheetName, val => SheetName.SetState_Location(new rt_basic.TLocation { X = SheetName.GetState_Location().X, Y = (int)val }), value);
                OnPropertyChanged();
            }
        }

        public TRotationBy90 DesignatorRotation
        {
            get => SheetName.GetState_Orientation();
            set
            {
                WrapAndCallDomainSetter(SheetName, val => SheetName.SetState_Orientation((TRotationBy90)val), value);
                OnPropertyChanged();
            }
        }

        public bool DesignatorAutoposition
        {
            get => SheetName.GetState_Autoposition();
            set
            {
                WrapAndCallDomainSetter(SheetName, val => SheetName.SetState_Autoposition((bool)val), value);
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// The getters are passed as methods, not values, and are bound to the sheet name text
        /// fetched at the first read; the wrapper is built once and then kept.
        /// </summary>
        public SchFontWrapper DesignatorFont => designatorFont ??= SchFontWrapper.GetFont(SheetName.GetState_FontId, SheetName.GetState_Color);

        #endregion

        #region File name (the sheet file name text)

        /// <summary>
        /// Fetched from the symbol on each use, like SheetName. The file name members below repeat
        /// the designator members against this text.
        /// </summary>
        private ISch_SheetFileName FileNameText => ParentObject.GetState_SchSheetFileName();

        public string FileName
        {
            get => FileNameText.GetState_Text();
            set
            {
                WrapAndCallDomainSetter(FileNameText, val => FileNameText.SetState_Text((string)val), value);
                OnPropertyChanged();
            }
        }

        public bool FileNameVisible
        {
            get => !FileNameText.GetState_IsHidden();
            set
            {
                WrapAndCallDomainSetter(FileNameText, val => FileNameText.SetState_IsHidden(!(bool)val), value);
                OnPropertyChanged();
            }
        }

        public TextJustification FileNameJustification
        {
            get => FileNameText.GetState_Justification().FromSchTextJustification();
            set
            {
                WrapAndCallDomainSetter(FileNameText, val => FileNameText.SetState_Justification(TextJustificationHelper.ToSchTextJustification((TextJustification)val)), value);
                OnPropertyChanged();
            }
        }

        public int FileNameX
        {
            get => FileNameText.GetState_Location().X;
            set
            {
                // Keeps the current Y, as DesignatorX does.
                WrapAndCallDomainSetter(FileNameText, val => FileNameText.SetState_Location(new rt_basic.TLocation { X = (int)val, Y = FileNameText.GetState_Location().Y }), value);
                OnPropertyChanged();
            }
        }

        public int FileNameY
        {
            get => FileNameText.GetState_Location().Y;
            set
            {
                WrapAndCallDomainSetter(FileNameText, val => FileNameText.SetState_Location(new rt_basic.TLocation { X = FileNameText.GetState_Location().X, Y = (int)val }), value);
                OnPropertyChanged();
            }
        }

        public TRotationBy90 FileNameRotation
        {
            get => FileNameText.GetState_Orientation();
            set
            {
                WrapAndCallDomainSetter(FileNameText, val => FileNameText.SetState_Orientation((TRotationBy90)val), value);
                OnPropertyChanged();
            }
        }

        public bool FileNameAutoposition
        {
            get => FileNameText.GetState_Autoposition();
            set
            {
                WrapAndCallDomainSetter(FileNameText, val => FileNameText.SetState_Autoposition((bool)val), value);
                OnPropertyChanged();
            }
        }

        public SchFontWrapper FileNameFont => fileNameFont ??= SchFontWrapper.GetFont(FileNameText.GetState_FontId, FileNameText.GetState_Color);

        /// <summary>
        /// Both write through InvokeDomainMethod with the file name text as the target, and they
        /// raise no change notice here.
        /// </summary>
        public void SetFileNameColor(uint color) => InvokeDomainMethod(FileNameText, () => FileNameText.SetState_Color(color));

        public void SetFileNameFontId(int fontId) => InvokeDomainMethod(FileNameText, () => FileNameText.SetState_FontId(fontId));

        /// <summary>
        /// Asks for the child sheet's file, starting in the folder of the symbol's document. A file
        /// in that folder is named alone, as the host takes a relative name from there; false when
        /// the dialog is cancelled.
        /// </summary>
        public bool SelectSchSheetFileName(out string fileName)
        {
            fileName = null;
            // With no owner document or no document name, the folder stays empty.
            var documentName = ParentObject.GetState_OwnerSchDocument()?.GetState_DocumentName();
            var folder = string.IsNullOrEmpty(documentName) ? string.Empty : Path.GetDirectoryName(documentName);
            // The dialog opens on the current file name text, with schematic documents as the
            // first filter.
            using (var dialog = new System.Windows.Forms.OpenFileDialog
            {
                Filter = "Schematic Documents (*.SchDoc)|*.SchDoc|All Files (*.*)|*.*",
                InitialDirectory = folder,
                FileName = FileName
            })
            {
                // Cancelling leaves fileName null. FileName is not changed by this method either
                // way.
                if (dialog.ShowDialog() != System.Windows.Forms.DialogResult.OK)
                {
                    return false;
                }

                // Folders are compared without case. With the document in D:\Work, picking
                // D:\Work\Sub.SchDoc gives Sub.SchDoc, while picking D:\Other\Sub.SchDoc keeps the
                // full path.
                fileName = string.Equals(Path.GetDirectoryName(dialog.FileName), folder, StringComparison.OrdinalIgnoreCase)
                    ? Path.GetFileName(dialog.FileName)
                    : dialog.FileName;
                return true;
            }
        }

        #endregion

        /// <summary>
        /// The sheet name and file name texts focus the designator and file name; a sheet entry or
        /// parameter of the symbol focuses its row in the entries or parameters.
        /// </summary>
        public override bool GetNestedObjectForFocus(object nestedObject, out string propertyName, out bool needToFocusWrapper, out object wrapper)
        {
            propertyName = null;
            needToFocusWrapper = false;
            wrapper = null;
            // The two texts are matched by type alone. Entries and parameters need their row,
            // which is found by reference among the wrappers.
            switch (nestedObject)
            {
                case ISch_SheetName _:
                    propertyName = nameof(Designator);
                    return true;
                case ISch_SheetFileName _:
                    propertyName = nameof(FileName);
                    return true;
                case ISch_SheetEntry _:
                    wrapper = SheetEntries.FirstOrDefault(entry => ((IBaseWrapper)entry).WrappedObject == nestedObject);
                    propertyName = nameof(Entries);
                    break;
                case ISch_Parameter _:
                    wrapper = Parameters.FirstOrDefault(parameter => ((IBaseWrapper)parameter).WrappedObject == nestedObject);
                    propertyName = nameof(Parameters);
                    break;
            }

            // An entry or parameter with no matching row returns false, though propertyName is
            // already set. Any other object returns false with propertyName null.
            needToFocusWrapper = wrapper != null;
            return needToFocusWrapper;
        }

        #region Navigation

        /// <summary>
        /// Null when the base Document is not a schematic document.
        /// </summary>
        public SCHInterfaces.ISchDocument CurrentDocument => Document as SCHInterfaces.ISchDocument;

        /// <summary>
        /// The symbol itself, or null when it does not take the graphical-object interface.
        /// </summary>
        public SCHInterfaces.IGraphicalObject WrappedGraphicalObject => ParentObject as SCHInterfaces.IGraphicalObject;

        /// <summary>A sheet symbol stands on the sheet itself, inside no other object.</summary>
        public SCHInterfaces.IGraphicalObject WrappedContainerGraphicalObject => null;

        /// <summary>The designator and file name are texts of their own; any other name is one of the symbol's parameters, compared without case.</summary>
        public SCHInterfaces.IGraphicalObject GetParameterByName(string parameterName)
        {
            // Checked before the parameters, so a parameter named Designator or FileName is never
            // returned by this method.
            if (string.Equals(parameterName, nameof(Designator), StringComparison.OrdinalIgnoreCase))
            {
                return SheetName as SCHInterfaces.IGraphicalObject;
            }

            if (string.Equals(parameterName, nameof(FileName), StringComparison.OrdinalIgnoreCase))
            {
                return FileNameText as SCHInterfaces.IGraphicalObject;
            }

            // The first parameter whose name matches without case wins. The result is null when
            // none matches or when the match is not a graphical object.
            return Melnotro.Edp.Classes.Utils.SchHelper.GetAllParameters(ParentObject, true)
                .FirstOrDefault(parameter => string.Equals(parameter.GetState_Name(), parameterName, StringComparison.OrdinalIgnoreCase)) as SCHInterfaces.IGraphicalObject;
        }

        #endregion
    }
}

/*
 * Backs the property editor for notes. It exposes title, element font and spacing, and placement
 * values through the same guarded Get/Set-by-name pattern used for lines. It also manages a note's
 * ordered list of elements. NoteElements is built lazily from the base class's
 * GetWrapperCollection and then cached. Add, remove and move run as RelayCommands against the
 * first loaded note. After each edit the cache is dropped and a NoteElements change is raised, so
 * the next read rebuilds the wrappers from the edited note. SelectedNoteElement connects the list
 * to the commands: remove and move are enabled only while an element is selected, and they act on
 * that element's wrapped object.
 */
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.DataModel;
using Melnotro.Designer.InteractiveProperties.Providers.SD.DataModel;
using InteractiveProperties.Providers.SD.DataModel.Wrappers;
using Melnotro.Designer.InteractiveProperties.Views;
using Rt_SystemDesign;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;

namespace Melnotro.Designer.InteractiveProperties.Providers.SD.Views
{
    /// <summary>
    /// ViewModel for SysD Note objects 
    /// </summary>
    public class SdNoteViewModel : SdPrimitiveViewModel<SdNoteDataObject>
    {
        /// <summary>
        /// Matches the SdNoteDataObject generic argument given to the base class.
        /// </summary>
        [ViewGeneratorIgnore]
        public override Type DataObjectType => typeof(SdNoteDataObject);

        [ViewGeneratorIgnore]
        public IEnumerable<SdNoteDataObject> DataObjects
        {
            get
            {
                // Lazy cast, so a wrong element type throws only when the sequence is enumerated.
                // A null store gives null.
                return DataObjectsInternal?.Cast<SdNoteDataObject>();
            }
            set
            {
                // The same value returns early, so no redundant DataObjects notification is
                // raised.
                if (DataObjectsInternal == value)
                {
                    return;
                }

                DataObjectsInternal = value;

                OnPropertyChanged(nameof(DataObjects));
            }
        }

        [ViewGeneratorIgnore]
        public override string DataObjectTypeDisplayName
        {
            get
            {
                return "Note";
            }
        }

        /// <summary>
        /// Cached wrapper collection; null means it must be rebuilt on the next read.
        /// </summary>
        private ViewModelWrapperCollection<SdNoteElementWrapper> noteElements;
        public ViewModelWrapperCollection<SdNoteElementWrapper> NoteElements
        {
            get
            {
                // Built once per cache lifetime. The element edit methods set the field to null,
                // so this builds a fresh collection that reflects the note's current elements.
                return noteElements ?? (noteElements = GetWrapperCollection<SdNoteElementWrapper>(nameof(NoteElements)));
            }
        }

        private SdNoteElementWrapper selectedNoteElement;
        public SdNoteElementWrapper SelectedNoteElement
        {
            get => selectedNoteElement;
            // Raises the notification on every assignment, even when the value is unchanged.
            set
            {
                selectedNoteElement = value;
                OnPropertyChanged(nameof(SelectedNoteElement));
            }
        }

        /// <summary>
        /// Null when no store is loaded, and First throws InvalidOperationException when the store
        /// is empty. Element edits therefore reach only the first note, even when several are
        /// loaded.
        /// </summary>
        private SdNoteDataObject DataObject
        {
            get
            {
                return DataObjects?.First();
            }
        }

        private void AddElement(int number, string noteText)
        {
            // Requires a loaded, non-empty store, because the element operations below dereference
            // the note directly.
            var wrappedObject = DataObject;
            wrappedObject.AddElement(number, noteText);
            // The selection is cleared because any selected wrapper belongs to the collection that
            // is about to be discarded.
            SelectedNoteElement = null;
            noteElements = null;

            OnPropertyChanged(nameof(NoteElements));
        }

        private void RemoveElement()
        {
            var wrappedObject = DataObject;
            // The as cast gives null if the wrapper does not hold an IDrawingObjectNoteElement,
            // and that null is passed on to the note.
            wrappedObject.RemoveElement(SelectedNoteElement.WrappedObject as IDrawingObjectNoteElement);
            // Unlike AddElement, this drops the cache before clearing the selection, and neither
            // step depends on the other.
            noteElements = null;
            SelectedNoteElement = null;

            OnPropertyChanged(nameof(NoteElements));
        }

        private void MoveUpElement()
        {
            var wrappedObject = DataObject;
            // The selection is kept. Its wrapper comes from the discarded collection, but its
            // WrappedObject still identifies the same element, so repeated moves act on it.
            wrappedObject.MoveUpElement(SelectedNoteElement.WrappedObject as IDrawingObjectNoteElement);
            noteElements = null;

            OnPropertyChanged(nameof(NoteElements));
        }

        private void MoveDownElement()
        {
            var wrappedObject = DataObject;
            // Mirrors MoveUpElement, with the selection kept for the same reason.
            wrappedObject.MoveDownElement(SelectedNoteElement.WrappedObject as IDrawingObjectNoteElement);
            noteElements = null;

            OnPropertyChanged(nameof(NoteElements));
        }

        private ICommand addNoteElementCommand;
        public ICommand AddNoteElementCommand
        {
            get
            {
                // Created on first read and reused afterwards. Adding is always enabled and passes
                // a fixed number 1 and placeholder text to the note.
                return addNoteElementCommand ?? (addNoteElementCommand = new RelayCommand(
                    p => 
                    {
                        AddElement(1, "Note text");
                    },
                    p =>
                    {
                        return true;
                    }, nameof(AddNoteElementCommand), this));
            }
        }

        private ICommand removeNoteElementCommand;
        public ICommand RemoveNoteElementCommand
        {
            get
            {
                return removeNoteElementCommand ?? (removeNoteElementCommand = new RelayCommand(
                    p =>
                    {
                        RemoveElement();
                    },
                    p =>
                    {
                        // Enabled only with a selection, which keeps RemoveElement from
                        // dereferencing a null SelectedNoteElement.
                        return SelectedNoteElement != null;
                    }, nameof(RemoveNoteElementCommand), this));
            }
        }

        private ICommand moveUpNoteElementCommand;
        public ICommand MoveUpNoteElementCommand
        {
            get
            {
                return moveUpNoteElementCommand ?? (moveUpNoteElementCommand = new RelayCommand(
                    p =>
                    {
                        MoveUpElement();
                    },
                    p =>
                    {
                        // Same selection requirement, which protects the dereference in
                        // MoveUpElement.
                        return SelectedNoteElement != null;
                    }, nameof(MoveUpNoteElementCommand), this));
            }
        }

        private ICommand moveDownNoteElementCommand;
        public ICommand MoveDownNoteElementCommand
        {
            get
            {
                return moveDownNoteElementCommand ?? (moveDownNoteElementCommand = new RelayCommand(
                    p =>
                    {
                        MoveDownElement();
                    },
                    p =>
                    {
                        // Same selection requirement, which protects the dereference in
                        // MoveDownElement.
                        return SelectedNoteElement != null;
                    }, nameof(MoveDownNoteElementCommand), this));
            }
        }

        /// <summary>
        /// Re-entrancy guard for TitleText. A nested assignment made during SetTitleText is
        /// dropped, and the finally block resets the flag even if the write throws.
        /// </summary>
        private bool supressTitleText;
        public string TitleText
        {
            get
            {
                return GetTitleText();
            }
            set
            {
                if (!supressTitleText)
                {
                    try
                    {
                        supressTitleText = true;
                        SetTitleText(value);
                    }
                    finally
                    {
                        supressTitleText = false;
                    }
                }
            }
        }

        /// <summary>
        /// Same guard pattern as TitleText, for the title's visibility.
        /// </summary>
        private bool supressTitleVisible;
        public bool TitleVisible
        {
            get
            {
                return GetTitleVisible();
            }
            set
            {
                if (!supressTitleVisible)
                {
                    try
                    {
                        supressTitleVisible = true;
                        SetTitleVisible(value);
                    }
                    finally
                    {
                        supressTitleVisible = false;
                    }
                }
            }
        }

        /// <summary>
        /// The font properties each follow the same guard pattern, with one flag per property.
        /// </summary>
        private bool supressTitleUseDocumentFont;
        public bool TitleUseDocumentFont
        {
            get
            {
                return GetTitleUseDocumentFont();
            }
            set
            {
                if (!supressTitleUseDocumentFont)
                {
                    try
                    {
                        supressTitleUseDocumentFont = true;
                        SetTitleUseDocumentFont(value);
                    }
                    finally
                    {
                        supressTitleUseDocumentFont = false;
                    }
                }
            }
        }

        private bool supressTitleFontStyle;
        public FontStyle TitleFontStyle
        {
            get
            {
                return GetTitleFontStyle();
            }
            set
            {
                if (!supressTitleFontStyle)
                {
                    try
                    {
                        supressTitleFontStyle = true;
                        SetTitleFontStyle(value);
                    }
                    finally
                    {
                        supressTitleFontStyle = false;
                    }
                }
            }
        }

        private bool supressElementUseDocumentFont;
        public bool ElementUseDocumentFont
        {
            get
            {
                return GetElementUseDocumentFont();
            }
            set
            {
                if (!supressElementUseDocumentFont)
                {
                    try
                    {
                        supressElementUseDocumentFont = true;
                        SetElementUseDocumentFont(value);
                    }
                    finally
                    {
                        supressElementUseDocumentFont = false;
                    }
                }
            }
        }

        private bool supressElementFontStyle;
        public FontStyle ElementFontStyle
        {
            get
            {
                return GetElementFontStyle();
            }
            set
            {
                if (!supressElementFontStyle)
                {
                    try
                    {
                        supressElementFontStyle = true;
                        SetElementFontStyle(value);
                    }
                    finally
                    {
                        supressElementFontStyle = false;
                    }
                }
            }
        }

        /// <summary>
        /// The spacing and placement values below use the unit converter attribute and
        /// HiddenWhenPlacing, as the line coordinates do.
        /// </summary>
        private bool supressElementHorizontalSpacing;
        [ConverterType("SystemDesignUnitValueConverter")]
        [HiddenWhenPlacing]
        public double ElementHorizontalSpacing
        {
            get
            {
                return GetElementHorizontalSpacing();
            }
            set
            {
                if (!supressElementHorizontalSpacing)
                {
                    try
                    {
                        supressElementHorizontalSpacing = true;
                        SetElementHorizontalSpacing(value);
                    }
                    finally
                    {
                        supressElementHorizontalSpacing = false;
                    }
                }
            }
        }

        private bool supressElementVerticalSpacing;
        [ConverterType("SystemDesignUnitValueConverter")]
        [HiddenWhenPlacing]
        public double ElementVerticalSpacing
        {
            get
            {
                return GetElementVerticalSpacing();
            }
            set
            {
                if (!supressElementVerticalSpacing)
                {
                    try
                    {
                        supressElementVerticalSpacing = true;
                        SetElementVerticalSpacing(value);
                    }
                    finally
                    {
                        supressElementVerticalSpacing = false;
                    }
                }
            }
        }

        /// <summary>
        /// These flags and accessors are separate from the line view model's members of the same
        /// name, because each class holds its own.
        /// </summary>
        private bool supressStartPointX;
        [ConverterType("SystemDesignUnitValueConverter")]
        [HiddenWhenPlacing]
        public double StartPointX
        {
            get
            {
                return GetStartPointX();
            }
            set
            {
                if (!supressStartPointX)
                {
                    try
                    {
                        supressStartPointX = true;
                        SetStartPointX(value);
                    }
                    finally
                    {
                        supressStartPointX = false;
                    }
                }
            }
        }

        private bool supressStartPointY;
        [ConverterType("SystemDesignUnitValueConverter")]
        [HiddenWhenPlacing]
        public double StartPointY
        {
            get
            {
                return GetStartPointY();
            }
            set
            {
                if (!supressStartPointY)
                {
                    try
                    {
                        supressStartPointY = true;
                        SetStartPointY(value);
                    }
                    finally
                    {
                        supressStartPointY = false;
                    }
                }
            }
        }

        /// <summary>
        /// Same guard pattern, applied to the note's width.
        /// </summary>
        private bool supressWidth;
        [ConverterType("SystemDesignUnitValueConverter")]
        [HiddenWhenPlacing]
        public double Width
        {
            get
            {
                return GetWidth();
            }
            set
            {
                if (!supressWidth)
                {
                    try
                    {
                        supressWidth = true;
                        SetWidth(value);
                    }
                    finally
                    {
                        supressWidth = false;
                    }
                }
            }

        }

        private string GetTitleText()
        {
            // A string cast lets null through and throws only for a non-string value. The getter
            // also returns null while nothing is loaded.
            return (DataObjectsInternal == null) ? null : (string)GetDataObjectPropertyValue("TitleText");
        }

        private void SetTitleText(string newValue)
        {
            // Writes first and then notifies, so listeners that re-read TitleText get the stored
            // value.
            SetDataObjectPropertyValue("TitleText", newValue);
            OnPropertyChanged("TitleText");
        }

        private bool GetTitleVisible()
        {
            // false is the empty result while nothing is loaded. Otherwise unboxing to bool throws
            // on null or on a non-bool value.
            return (DataObjectsInternal == null) ? false : (bool)GetDataObjectPropertyValue("TitleVisible");
        }

        private void SetTitleVisible(bool newValue)
        {
            SetDataObjectPropertyValue("TitleVisible", newValue);
            OnPropertyChanged("TitleVisible");
        }

        private bool GetTitleUseDocumentFont()
        {
            return (DataObjectsInternal == null) ? false : (bool)GetDataObjectPropertyValue("TitleUseDocumentFont");
        }

        private void SetTitleUseDocumentFont(bool newValue)
        {
            SetDataObjectPropertyValue("TitleUseDocumentFont", newValue);
            OnPropertyChanged("TitleUseDocumentFont");
        }

        private FontStyle GetTitleFontStyle()
        {
            // default(FontStyle) is returned only while nothing is loaded; a loaded value must
            // unbox as FontStyle exactly.
            return (DataObjectsInternal == null) ? default(FontStyle) : (FontStyle)GetDataObjectPropertyValue("TitleFontStyle");
        }

        private void SetTitleFontStyle(FontStyle newValue)
        {
            SetDataObjectPropertyValue("TitleFontStyle", newValue);
            OnPropertyChanged("TitleFontStyle");
        }

        private bool GetElementUseDocumentFont()
        {
            return (DataObjectsInternal == null) ? false : (bool)GetDataObjectPropertyValue("ElementUseDocumentFont");
        }

        private void SetElementUseDocumentFont(bool newValue)
        {
            SetDataObjectPropertyValue("ElementUseDocumentFont", newValue);
            OnPropertyChanged("ElementUseDocumentFont");
        }

        private FontStyle GetElementFontStyle()
        {
            return (DataObjectsInternal == null) ? default(FontStyle) : (FontStyle)GetDataObjectPropertyValue("ElementFontStyle");
        }

        private void SetElementFontStyle(FontStyle newValue)
        {
            SetDataObjectPropertyValue("ElementFontStyle", newValue);
            OnPropertyChanged("ElementFontStyle");
        }

        private double GetElementHorizontalSpacing()
        {
            // Returns 0.0 while nothing is loaded. The unboxing cast needs a boxed double, so a
            // boxed int or float would throw.
            return (DataObjectsInternal == null) ? 0.0 : (double)GetDataObjectPropertyValue("ElementHorizontalSpacing");
        }

        private void SetElementHorizontalSpacing(double newValue)
        {
            SetDataObjectPropertyValue("ElementHorizontalSpacing", newValue);
            OnPropertyChanged("ElementHorizontalSpacing");
        }

        private double GetElementVerticalSpacing()
        {
            return (DataObjectsInternal == null) ? 0.0 : (double)GetDataObjectPropertyValue("ElementVerticalSpacing");
        }

        private void SetElementVerticalSpacing(double newValue)
        {
            SetDataObjectPropertyValue("ElementVerticalSpacing", newValue);
            OnPropertyChanged("ElementVerticalSpacing");
        }

        private double GetStartPointX()
        {
            // Identical to the line's StartPointX read, since both objects use the same property
            // name.
            return (DataObjectsInternal == null) ? 0.0 : (double)GetDataObjectPropertyValue("StartPointX");
        }

        private void SetStartPointX(double newValue)
        {
            SetDataObjectPropertyValue("StartPointX", newValue);
            OnPropertyChanged("StartPointX");
        }

        private double GetStartPointY()
        {
            return (DataObjectsInternal == null) ? 0.0 : (double)GetDataObjectPropertyValue("StartPointY");
        }

        private void SetStartPointY(double newValue)
        {
            SetDataObjectPropertyValue("StartPointY", newValue);
            OnPropertyChanged("StartPointY");
        }

        /// <summary>
        /// Returns 0.0 while nothing is loaded; otherwise it unboxes the Width value read by name.
        /// </summary>
        private double GetWidth()
        {
            return (DataObjectsInternal == null) ? 0.0 : (double)GetDataObjectPropertyValue("Width");
        }

        private void SetWidth(double newValue)
        {
            // Same write-then-notify order as the other setters, using the "Width" name.
            SetDataObjectPropertyValue("Width", newValue);
            OnPropertyChanged("Width");
        }
    }
}

/*
 * Presents an original-style dimension primitive. Text format and style are kept paired through
 * DimensionTextFormat.Original, which maps between a style and a format string. The start point
 * goes through the Translate*Coord helpers, while the end point is made relative to the board
 * origin by subtracting the origin offset. Setters wrap their writes in InvokeDomainMethod or
 * CallDomainSetter and then raise a change notification.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Melnotro.Designer.InteractiveProperties.DataModel;
using Melnotro.Designer.InteractiveProperties.Contracts;
using RT_PCB;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel
{
    public class PcbOriginalDimensionDataObject : PcbDimensionDataObject
    {
        protected override IEnumerable<BaseWrapper<string>> GetTextFormats()
        {
            return DimensionTextFormat.Original.CreateTextFormatWrappers(ParentObject);
        }

        protected override string GetDefaultTextFormat()
        {
            return "10 (mil)";
        }

        protected override string GetFormattedTextSample()
        {
            return DimensionTextFormat.Original.GetDimensionFormattedString(ParentObject);
        }

        public override BaseWrapper<string> TextFormat
        {
            get => GetTextFormatWrapper();
            set
            {
                // A null selection is ignored. The style is resolved from the wrapper before the
                // domain call, so style and format are written together in one modification.
                if (value == null) return;
                TUnitStyle style = DimensionTextFormat.Original.GetStyleByWrappedObject(value);
                InvokeDomainMethod(() =>
                {
                    ParentObject.SetState_Style(style);
                    ParentObject.SetState_TextFormat(value.WrappedObject);
                });
                OnPropertyChanged(nameof(TextFormat));
            }
        }

        /// <summary>
        /// Writes style and format like the TextFormat setter but raises no change notification.
        /// </summary>
        public override void SetTextFormat(string value)
        {
            TUnitStyle style = DimensionTextFormat.Original.GetStyleByTextFormatValue(value);
            InvokeDomainMethod(() =>
            {
                ParentObject.SetState_Style(style);
                ParentObject.SetState_TextFormat(value);
            });
        }

        /// <summary>
        /// Fills TextFormatsList on first use. The selected wrapper is derived from the current
        /// style rather than from the stored text format.
        /// </summary>
        private BaseWrapper<string> GetTextFormatWrapper()
        {
            TUnitStyle style = ParentObject.GetState_Style();

            if (!TextFormatsList.Any())
            {
                UpdateTextFormats();
            }

            return DimensionTextFormat.FindWrapper(TextFormatsList, DimensionTextFormat.Original.GetTextFormatByStyle(style));
        }

        public int X
        {
            get { return GetX(); }
            set
            {
                SetX(value);
            }
        }

        public int Y
        {
            get { return GetY(); }
            set
            {
                SetY(value);
            }
        }

        private int GetX()
        {
            return TranslateXCoordForGet(ParentObject.GetState_XLocation());
        }

        private void SetX(int newValue)
        {
            // X2 is captured before the start point moves and is written back afterwards, so the
            // end point is restored after the move.
            int x2 = GetX2();
            InvokeDomainMethod(() =>
            {
                ParentObject.SetState_XLocation(TranslateXCoordForSet(newValue));
                ParentObject.SetState_X1Location(TranslateXCoordForSet(x2));
            });
            OnPropertyChanged(nameof(X));
        }

        private int GetY()
        {
            return TranslateYCoordForGet(ParentObject.GetState_YLocation());
        }

        private void SetY(int newValue)
        {
            // Same capture and write-back as SetX, for the Y axis.
            int y2 = GetY2();
            InvokeDomainMethod(() =>
            {
                ParentObject.SetState_YLocation(TranslateYCoordForSet(newValue));
                ParentObject.SetState_Y1Location(TranslateYCoordForSet(y2));
            });
            OnPropertyChanged(nameof(Y));
        }

        public int X2
        {
            get { return GetX2(); }
            set
            {
                SetX2(value);
            }
        }

        public int Y2
        {
            get { return GetY2(); }
            set
            {
                SetY2(value);
            }
        }

        private int GetX2()
        {
            // Relative to the board origin: X1Location 1500 with an origin offset of 500 reads as
            // 1000, and SetX2(1000) writes 1500 back.
            return ParentObject.GetState_X1Location() - GetBoardOriginXOffset();
        }

        private void SetX2(int newValue)
        {
            CallDomainSetter<Int32>((val) =>
            {
                ParentObject.SetState_X1Location(val);
            }, newValue + GetBoardOriginXOffset());
            OnPropertyChanged(nameof(X2));
        }

        private int GetY2()
        {
            return ParentObject.GetState_Y1Location() - GetBoardOriginYOffset();
        }

        private void SetY2(int newValue)
        {
            CallDomainSetter<Int32>((val) =>
            {
                ParentObject.SetState_Y1Location(val);
            }, newValue + GetBoardOriginYOffset());
            OnPropertyChanged(nameof(Y2));
        }

        public int TextLineWidth
        {
            get { return GetTextLineWidth(); }
            set
            {
                SetTextLineWidth(value);
            }
        }

        private int GetTextLineWidth()
        {
            return ParentObject.GetState_TextWidth();
        }

        private void SetTextLineWidth(int newValue)
        {
            CallDomainSetter<Int32>((val) =>
            {
                ParentObject.SetState_TextWidth(val);
            }, newValue);
            OnPropertyChanged(nameof(TextLineWidth));
        }

        public PcbOriginalDimensionDataObject()
        {
        }

        public PcbOriginalDimensionDataObject(IPCB_OriginalDimension parentObject, IDataObjectHelper DataObjectHelper)
          : base(parentObject, DataObjectHelper)
        {
        }

        protected IPCB_OriginalDimension ParentObject
        {
            get
            {
                return base.ParentObject as IPCB_OriginalDimension;
            }
        }

        public override int ObjectId
        {
            get
            {
                return 3018;
            }
        }

        public int LineWidth
        {
            get
            {
                return this.GetLineWidth();
            }
            set
            {
                this.SetLineWidth(value);
            }
        }

        public int ExtensionLineSize
        {
            get
            {
                return this.GetExtensionLineSize();
            }
            set
            {
                this.SetExtensionLineSize(value);
            }
        }

        private int GetLineWidth()
        {
            return this.ParentObject.GetState_LineWidth();
        }

        private void SetLineWidth(int newValue)
        {
            this.CallDomainSetter<int>(val => this.ParentObject.SetState_LineWidth(val), newValue);
            this.OnPropertyChanged("LineWidth");
        }

        private int GetExtensionLineSize()
        {
            // The extension line size is stored in the primitive's Size state.
            return this.ParentObject.GetState_Size();
        }

        private void SetExtensionLineSize(int newValue)
        {
            this.CallDomainSetter<int>(val => this.ParentObject.SetState_Size(val), newValue);
            this.OnPropertyChanged("ExtensionLineSize");
        }
    }
}

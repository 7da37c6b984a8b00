/*
 * Engine object for a sheet symbol's file-name text. New instances get placeholder text and are
 * moved to the owning sheet symbol's location. It also offers a view of its text split into one
 * name per line and accepts a hidden flag from a parameter dictionary.
 */
using Melnotro.Sch.DataModel.EngineObjects.Utils;
using Melnotro.Sch.DataModel.Objects;
using Rt_Schematic;
using System.Collections.Generic;

namespace Melnotro.Sch.DataModel.EngineObjects
{
    public class SchSheetFileName :
        SchComplexText,
        SCHInterfaces.ISheetFileName, SCHInterfaces.IComplexText, SCHInterfaces.ILabel,
        SCHInterfaces.IGraphicalObject, SCHInterfaces.IBasicContainer,
        ISch_SheetFileName, ISch_ComplexText, ISch_Label,
        ISch_GraphicalObject, ISch_BasicContainer
    {
        protected SchSheetFileName(SchDataSheetFileName dataObject) : base(dataObject)
        {
        }

        /// <summary>
        /// Instances are built only through this factory, so Init always runs right after
        /// construction.
        /// </summary>
        public static SchSheetFileName Create(SchDataSheetFileName dataObject)
        {
            var obj = new SchSheetFileName(dataObject);
            obj.Init();
            return obj;
        }

        protected override SchBasicContainer CreateInstance(object dataObject)
        {
            return Create(dataObject as SchDataSheetFileName);
        }

        public string SplitIntoDocumentNames()
        {
            // Trims the text, then turns each semicolon into CRLF, e.g. " a;b " gives "a\r\nb";
            // text without semicolons comes back trimmed only.
            return GetState_Text().Trim().Replace(";", "\r\n");
        }

        public override TObjectId GetState_ObjectId()
        {
            return TObjectId.eSheetFileName;
        }

        public override void SetState_Default(TUnitSystem unit, bool isNewObject, bool byDataObject)
        {
            base.SetState_Default(unit, isNewObject, byDataObject);
            // Placeholder text and placement apply only when defaults are not being taken from the
            // data object.
            if (!byDataObject)
            {
                SetState_Text("File Name");
                if (Container is SCHInterfaces.ISchSheetSymbol sheetSymbol)
                {
                    // The sheet symbol is told to set itself as owner container of its field
                    // objects before this text is moved onto its location.
                    sheetSymbol.SetOwnerContainerForFieldObjects();
                    var symbolLocation = sheetSymbol.GetState_Location();
                    MoveToXY(symbolLocation.X, symbolLocation.Y);
                }
            }
        }

        protected override bool SetFromParameters(Dictionary<string, string> parameters)
        {
            // The "isHidden" entry is handled with the visibility setter and getter; | keeps the
            // base processing from being skipped.
            return base.SetFromParameters(parameters)
                   | ParameterUtils.Process(parameters, "isHidden", SetState_IsHidden, GetState_IsHidden);
        }
    }
}

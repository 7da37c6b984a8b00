/*
 * Engine object for a sheet symbol's designator text. It mirrors the file-name text object, but
 * new instances get a placeholder designator and are placed at the sheet symbol's location offset
 * vertically by a per-unit table value. It also accepts a hidden flag from a parameter dictionary.
 */
using Melnotro.Sch.DataModel.EngineObjects.Utils;
using Melnotro.Sch.DataModel.Objects;
using Rt_Schematic;
using System.Collections.Generic;

namespace Melnotro.Sch.DataModel.EngineObjects
{
    public class SchSheetName :
        SchComplexText,
        SCHInterfaces.ISheetName, SCHInterfaces.IComplexText, SCHInterfaces.ILabel,
        SCHInterfaces.IGraphicalObject, SCHInterfaces.IBasicContainer,
        ISch_SheetName, ISch_ComplexText, ISch_Label,
        ISch_GraphicalObject, ISch_BasicContainer
    {
        protected SchSheetName(SchDataSheetName dataObject) : base(dataObject)
        {
        }

        /// <summary>
        /// Instances are built only through this factory, so Init always runs right after
        /// construction.
        /// </summary>
        public static SchSheetName Create(SchDataSheetName dataObject)
        {
            var obj = new SchSheetName(dataObject);
            obj.Init();
            return obj;
        }

        protected override SchBasicContainer CreateInstance(object dataObject)
        {
            return Create(dataObject as SchDataSheetName);
        }

        public override TObjectId GetState_ObjectId()
        {
            return TObjectId.eSheetName;
        }

        public override void SetState_Default(TUnitSystem unit, bool isNewObject, bool byDataObject)
        {
            base.SetState_Default(unit, isNewObject, byDataObject);
            // Placeholder text and placement apply only when defaults are not being taken from the
            // data object.
            if (!byDataObject)
            {
                SetState_Text("Designator");
                if (Container is SCHInterfaces.ISchSheetSymbol sheetSymbol)
                {
                    sheetSymbol.SetOwnerContainerForFieldObjects();
                    var sheetFileLocation = sheetSymbol.GetState_Location();
                    // The vertical offset comes from a table indexed by the unit system passed in,
                    // so the placement differs per unit.
                    sheetFileLocation.Y += Rt_Schematic.Consts.cDefaultSheetFileNamePosition[unit];
                    MoveToXY(sheetFileLocation.X, sheetFileLocation.Y);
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

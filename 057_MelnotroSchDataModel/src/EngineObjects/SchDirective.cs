/*
 * Directive graphic whose text lives in a field on this object rather than on the data object.
 * SetState_Default resets it to empty, null is stored as empty, and the "S" entry of a parameter
 * dictionary sets it.
 */
using System.Collections.Generic;
using Melnotro.Sch.DataModel.EngineObjects.Utils;
using Melnotro.Sch.DataModel.Objects;
using Rt_Schematic;
using SCHInterfaces;

namespace Melnotro.Sch.DataModel.EngineObjects
{
    public class SchDirective : SchGraphicalObject, IDirective
    {
        private string text;

        protected SchDirective(SchDataDirective dataObject)
            : base(dataObject)
        {
        }

        public static SchDirective Create(SchDataDirective dataObject)
        {
            return new SchDirective(dataObject);
        }

        protected override SchBasicContainer CreateInstance(object dataObject)
        {
            return Create(dataObject as SchDataDirective);
        }

        protected override bool SetFromParameters(Dictionary<string, string> parameters)
        {
            // The non-short-circuit | runs both the base processing and the "S" lookup, and the
            // result is true if either returns true.
            return base.SetFromParameters(parameters) |
                ParameterUtils.Process(parameters, "S", SetState_Text);
        }

        /// <summary>
        /// This is called after instance is created and when the document is created.
        /// This function uses the cached data objects to initialize the root object.
        /// </summary>
        public override void SetState_Default(TUnitSystem unit, bool isNewObject, bool byDataObject)
        {
            base.SetState_Default(unit, isNewObject, byDataObject);

            // The text is held only here, so applying defaults must clear it.
            this.text = string.Empty;
        }

        public override void SetState_Text(string text)
        {
            this.text = text ?? string.Empty;
        }

        public override string GetState_Text()
        {
            return this.text;
        }
    }
}

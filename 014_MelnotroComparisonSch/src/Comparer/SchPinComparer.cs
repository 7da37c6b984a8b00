/*
 * Compares schematic pins by adding pin-specific entries to the property registry inherited from
 * the parametrized-group comparer for ISch_Pin. Each registration pairs a display name with a
 * typed getter that reads one GetState_ value from a pin. The base registrations run first, and
 * the pin entries follow in groups: electrical data, IEEE symbols, swapping, and the text layout
 * of name and designator. The constructor only forwards the SchComparer to the base.
 */
using Melnotro.Comparison.Contracts;
using Rt_Schematic;
using RT_Workspace;

namespace Melnotro.Comparison.Sch.Comparer
{
    // Parent: SchParametrizedGroup
    // Interface: ISch_Pin
    internal class SchPinComparer : SchParametrizedGroupComparer<ISch_Pin>
    {
        /// <summary>
        /// The SchComparer goes straight to the base constructor; this class keeps no field of its
        /// own.
        /// </summary>
        public SchPinComparer(SchComparer schComparer) : base(schComparer)
        {
        }

        /// <summary>
        /// The type argument of each RegisterProperty call matches its getter's return type, for
        /// example int for PinLength and uint for the custom colours.
        /// </summary>
        protected override void RegisterProperties()
        {
            // Calling the base first keeps the inherited group-level registrations; without it
            // only the pin entries below would be registered.
            base.RegisterProperties();

            RegisterProperty<TPinElectrical>("Electrical", obj => obj.GetState_Electrical());
            RegisterProperty<string>("Description", obj => obj.GetState_Description());
            RegisterProperty<bool>("IsHidden", obj => obj.GetState_IsHidden());
            RegisterProperty<string>("HiddenNetName", obj => obj.GetState_HiddenNetName());
            RegisterProperty<int>("PinLength", obj => obj.GetState_PinLength());
            // This value comes from the orientation getter but is registered under the name
            // "Rotation", so that is the name it carries.
            RegisterProperty<TRotationBy90>("Rotation", obj => obj.GetState_Orientation());
            RegisterProperty<int>("OwnerPartId", obj => obj.GetState_OwnerPartId());

            // The four IEEE symbol positions, from inner to outer, are registered as separate
            // entries, so each position is read on its own.
            RegisterProperty<TIeeeSymbol>("Symbol_Inner", obj => obj.GetState_Symbol_Inner());
            RegisterProperty<TIeeeSymbol>("Symbol_InnerEdge", obj => obj.GetState_Symbol_InnerEdge());
            RegisterProperty<TIeeeSymbol>("Symbol_OuterEdge", obj => obj.GetState_Symbol_OuterEdge());
            RegisterProperty<TIeeeSymbol>("Symbol_Outer", obj => obj.GetState_Symbol_Outer());
            RegisterProperty<TSize>("Symbol_LineWidth", obj => obj.GetState_Symbol_LineWidth());

            RegisterProperty<string>("DefaultValue", obj => obj.GetState_DefaultValue());
            RegisterProperty<int>("PinPackageLength", obj => obj.GetState_PinPackageLength());

            // The part, pin and combined part-pin swap identifiers are kept as three separate
            // string entries.
            RegisterProperty<string>("SwapId_Part", obj => obj.GetState_SwapIdPart());
            RegisterProperty<string>("SwapId_Pin", obj => obj.GetState_SwapIdPin());
            RegisterProperty<string>("SwapId_PartPin", obj => obj.GetState_SwapIdPartPin());
            RegisterProperty<double>("PropagationDelay", obj => obj.GetState_PropagationDelay());

            // The name group covers the text, its visibility, its custom placement (margin,
            // relative rotation and anchor), its custom colour and font id, and its font and
            // position modes.
            RegisterProperty<string>("Name", obj => obj.GetState_Name());
            RegisterProperty<bool>("ShowName", obj => obj.GetState_ShowName());
            RegisterProperty<int>("Name_CustomPosition_Margin", obj => obj.GetState_Name_CustomPosition_Margin());
            RegisterProperty<TRotationBy90>("Name_CustomPosition_RotationRelative",
                obj => obj.GetState_Name_CustomPosition_RotationRelative());
            RegisterProperty<TPinTextRotationAnchor>("Name_CustomPosition_RotationAnchor",
                obj => obj.GetState_Name_CustomPosition_RotationAnchor());
            RegisterProperty<uint>("Name_CustomColor", obj => obj.GetState_Name_CustomColor());
            RegisterProperty<int>("Name_CustomFontID", obj => obj.GetState_Name_CustomFontID());
            RegisterProperty<TPinItemMode>("Name_FontMode()", obj => obj.GetState_Name_FontMode());
            RegisterProperty<TPinItemMode>("Name_PositionMode()", obj => obj.GetState_Name_PositionMode());

            // The designator group mirrors the name group entry for entry: nine properties each,
            // with the same types in the same order.
            RegisterProperty<string>("Designator", obj => obj.GetState_Designator());
            RegisterProperty<bool>("ShowDesignator", obj => obj.GetState_ShowDesignator());
            RegisterProperty<int>("Designator_CustomPosition_Margin",
                obj => obj.GetState_Designator_CustomPosition_Margin());
            RegisterProperty<TRotationBy90>("Designator_CustomPosition_RotationRelative",
                obj => obj.GetState_Designator_CustomPosition_RotationRelative());
            RegisterProperty<TPinTextRotationAnchor>("Designator_CustomPosition_RotationAnchor",
                obj => obj.GetState_Designator_CustomPosition_RotationAnchor());
            RegisterProperty<uint>("Designator_CustomColor", obj => obj.GetState_Designator_CustomColor());
            RegisterProperty<int>("Designator_CustomFontID", obj => obj.GetState_Designator_CustomFontID());
            RegisterProperty<TPinItemMode>("Designator_FontMode", obj => obj.GetState_Designator_FontMode());
            RegisterProperty<TPinItemMode>("Designator_PositionMode", obj => obj.GetState_Designator_PositionMode());
        }
    }
}

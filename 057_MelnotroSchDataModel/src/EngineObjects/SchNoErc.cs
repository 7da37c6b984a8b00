/*
 * Holds a no-ERC marker on the sheet. Every setting is read and written through the SchDataNoERC
 * kept in a private property, which the constructor fills before Create runs Init to apply
 * defaults. Parameter dictionaries, hashing and the two Remove methods all go through the same
 * getters and setters. The two comma-separated lists are stored as plain strings. Rotation moves
 * the location through the base class and then turns the stored orientation by the same step.
 */
using System.Collections.Generic;
using System.Linq;
using Melnotro.Sch.DataModel.EngineObjects.Utils;
using Melnotro.Sch.DataModel.Extensions;
using Melnotro.Sch.DataModel.Objects;
using Melnotro.Sch.DataModel.Preferences;
using rt_basic;
using Rt_Schematic;
using SCHInterfaces;

namespace Melnotro.Sch.DataModel.EngineObjects
{
    /// <summary>
    /// Directive that keeps the electrical rule check quiet at its location: all errors, or the
    /// error kinds and connection pairs it lists. Symbol, orientation and the suppression settings
    /// are stored on a SchDataNoERC; its accessors carry no GetState_ prefix.
    /// </summary>
    public class SchNoErc : SchGraphicalObject, Rt_Schematic.ISch_NoERC, INoERC
    {
        #region -- Properties

        /// <summary>
        /// Private and get-only: within this class it hides the base DataObject, and it is set once
        /// in the constructor. Every accessor below reads through it.
        /// </summary>
        private SchDataNoERC DataObject
        {
            get;
        }

        #endregion

        #region -- Constructors

        /// <summary>
        /// A null dataObject falls back to the data object the base container already holds.
        /// </summary>
        protected SchNoErc(SchDataNoERC dataObject)
            : base(dataObject)
        {
            // The cast to SchContainer reaches the base container's DataObject, not this property,
            // which is still unset here. If neither source is a SchDataNoERC, the property stays
            // null.
            DataObject = dataObject ?? ((SchContainer)this).DataObject as SchDataNoERC;
        }

        public static SchNoErc Create(SchDataNoERC dataObject)
        {
            // Init must follow construction so that DataObject is already assigned when the
            // defaults are applied.
            var schNoErc = new SchNoErc(dataObject);
            schNoErc.Init();
            return schNoErc;
        }

        protected override SchBasicContainer CreateInstance(object dataObject)
        {
            return Create(dataObject as SchDataNoERC);
        }

        protected override void Init()
        {
            base.Init();
            // Defaults use the unit system from preferences. isNewObject is true here, and
            // CreatedByDataObject is passed on unchanged.
            SetState_Default(SchDataPreferences.Instance.GetDefaultUnitSystem(), isNewObject: true, CreatedByDataObject);
        }

        #endregion

        public override TObjectId GetState_ObjectId()
        {
            return TObjectId.eNoERC;
        }

        protected override bool SetFromParameters(Dictionary<string, string> parameters)
        {
            // Orientation and Symbol arrive as integers and are cast to their enums. IsActive and
            // SuppressAll also pass their getter, and the two lists are taken as raw strings.
            return base.SetFromParameters(parameters)
                   | ParameterUtils.Process(parameters, "Orientation", (int v) => SetOrientation((TRotationBy90)v))
                   | ParameterUtils.Process(parameters, "Symbol", (int v) => SetSymbol((TNoERCSymbol)v))
                   | ParameterUtils.Process(parameters, "IsActive", SetIsActive, GetIsActive)
                   | ParameterUtils.Process(parameters, "SuppressAll", SetSuppressAll, GetSuppressAll)
                   | ParameterUtils.Process(parameters, "ErrorKindSetToSuppress", SetStrErrorKindSetToSuppress)
                   | ParameterUtils.Process(parameters, "ConnectionPairsToSuppress", SetStrConnectionPairsToSuppress);
        }

        public override void AddFieldsToHash(IList<string> parameters)
        {
            // These entries follow the base fields. Enums go in as their integer values and
            // booleans through the invariant culture, e.g. "IsActive=True".
            base.AddFieldsToHash(parameters);
            this.AddFieldToHash(parameters, "Orientation", (int)DataObject.GetOrientation());
            this.AddFieldToHash(parameters, "Symbol", (int)DataObject.GetSymbol());
            this.AddFieldToHash(parameters, "IsActive", DataObject.GetIsActive());
            this.AddFieldToHash(parameters, "SuppressAll", DataObject.GetSuppressAll());
            this.AddFieldToHash(parameters, "ErrorKindSetToSuppress", DataObject.GetStrErrorKindSetToSuppress());
            this.AddFieldToHash(parameters, "ConnectionPairsToSuppress", DataObject.GetStrConnectionPairsToSuppress());
        }

        #region -- Getters and setters

        public TRotationBy90 GetOrientation()
        {
            return DataObject.GetOrientation();
        }

        public void SetOrientation(TRotationBy90 value)
        {
            DataObject.SetOrientation(value);
        }

        public TNoERCSymbol GetSymbol()
        {
            return DataObject.GetSymbol();
        }

        public void SetSymbol(TNoERCSymbol value)
        {
            DataObject.SetSymbol(value);
        }

        public bool GetIsActive()
        {
            return DataObject.GetIsActive();
        }

        public void SetIsActive(bool value)
        {
            DataObject.SetIsActive(value);
        }

        public bool GetSuppressAll()
        {
            return DataObject.GetSuppressAll();
        }

        public void SetSuppressAll(bool value)
        {
            DataObject.SetSuppressAll(value);
        }

        public string GetStrSuppressableErrors()
        {
            return DataObject.GetStrSuppressableErrors();
        }

        public string GetStrErrorKindSetToSuppress()
        {
            return DataObject.GetStrErrorKindSetToSuppress();
        }

        public void SetStrErrorKindSetToSuppress(string value)
        {
            DataObject.SetStrErrorKindSetToSuppress(value);
        }

        public string GetStrConnectionPairsToSuppress()
        {
            return DataObject.GetStrConnectionPairsToSuppress();
        }

        public void SetStrConnectionPairsToSuppress(string value)
        {
            DataObject.SetStrConnectionPairsToSuppress(value);
        }

        /// <summary>
        /// Drops one error kind from the comma-separated list; entries may be wrapped in double quotes.
        /// </summary>
        public void RemoveErrorKindSetToSuppress(string errorKind)
        {
            // Reads, filters and writes back the whole list, so a kind that is not present leaves
            // the list unchanged apart from dropped empty entries.
            SetStrErrorKindSetToSuppress(RemoveEntry(GetStrErrorKindSetToSuppress(), errorKind));
        }

        /// <summary>
        /// Drops one connection pair, such as "IO_OC", from the comma-separated list.
        /// </summary>
        public void RemoveConnectionPairSetToSuppress(string connectionPair)
        {
            SetStrConnectionPairsToSuppress(RemoveEntry(GetStrConnectionPairsToSuppress(), connectionPair));
        }

        private static string RemoveEntry(string list, string entry)
        {
            // Trace: list "\"A\",B,,C" with entry "B" splits into "\"A\"", "B", "", "C"; the empty
            // item and "B" are dropped, giving "\"A\",C". Quotes stay on the surviving items and
            // spaces are not trimmed, so " B" would not match "B". A null list yields an empty
            // string.
            return string.Join(",", (list ?? string.Empty).Split(',').Where(item => item.Length > 0 && item.Trim('"') != entry));
        }

        /// <summary>
        /// The violation editor dialog for several markers is the host's; without it nothing changes.
        /// </summary>
        public bool Import_FromUser_MultipleNoErc(RT_SafeInterfaceList.ISafeInterfaceList noErcList)
        {
            return false;
        }

        #endregion

        #region -- Geometry

        /// <summary>
        /// The symbol turns with the location.
        /// </summary>
        public override void RotateBy90(TLocation centerLocation, TRotationBy90 rotateBy)
        {
            // The base call moves the location about centerLocation first.
            base.RotateBy90(centerLocation, rotateBy);
            // The stored orientation then advances by the same rotateBy step through RotateLeft,
            // so the symbol and its position turn together.
            DataObject.SetOrientation(DataObject.GetOrientation().RotateLeft(rotateBy));
        }

        #endregion
    }
}

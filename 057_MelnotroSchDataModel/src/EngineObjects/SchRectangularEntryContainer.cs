using System.Collections.Generic;
using Melnotro.Sch.DataModel.EngineObjects.Utils;
using Melnotro.Sch.DataModel.Objects;
using Melnotro.Sch.DataModel.Preferences;
using rt_basic;
using Rt_Schematic;
using SCHInterfaces;

namespace Melnotro.Sch.DataModel.EngineObjects
{
    /// <summary>
    /// Base of the rectangles that carry entries on their sides: sheet symbols and harness
    /// connectors. The location is the top-left corner; XSize runs right and YSize down. Size and
    /// line width live on the data object; entries are children placed from their side and
    /// distance from the top.
    /// </summary>
    public abstract class SchRectangularEntryContainer : SchParametrizedGroup, ISch_RectangularGroup, IRectangularEntryContainer
    {
        public new SchDataRectangularEntryContainer DataObject => GetDataObject() as SchDataRectangularEntryContainer;

        protected SchRectangularEntryContainer(SchDataRectangularEntryContainer dataObject)
            : base(dataObject)
        {
        }

        protected override void Init()
        {
            base.Init();
            SetState_Default(SchDataPreferences.Instance.GetDefaultUnitSystem(), isNewObject: true, CreatedByDataObject);
        }

        protected override bool SetFromParameters(Dictionary<string, string> parameters)
        {
            // Non-short-circuit | so every key present is applied.
            return base.SetFromParameters(parameters)
                   | ParameterUtils.Process(parameters, "XSize", SetState_XSize)
                   | ParameterUtils.Process(parameters, "YSize", SetState_YSize)
                   | ParameterUtils.Process(parameters, "LineWidth", delegate(int v) { SetState_LineWidth((TSize)v); });
        }

        #region -- Size

        public int GetState_XSize()
        {
            return DataObject.GetXSize();
        }

        /// <summary>
        /// Entries on the right side follow the new width.
        /// </summary>
        public void SetState_XSize(int value)
        {
            DataObject.SetXSize(value);
            UpdateEntriesLocations();
        }

        public int GetState_YSize()
        {
            return DataObject.GetYSize();
        }

        /// <summary>
        /// Entries on the bottom side follow the new height.
        /// </summary>
        public void SetState_YSize(int value)
        {
            DataObject.SetYSize(value);
            UpdateEntriesLocations();
        }

        public TSize GetState_LineWidth()
        {
            return DataObject.GetLineWidth();
        }

        public void SetState_LineWidth(TSize value)
        {
            DataObject.SetLineWidth(value);
        }

        public override Basic.TCoordRect GetState_OwnBoundingRectangle()
        {
            TLocation location = GetState_Location();
            return new Basic.TCoordRect
            {
                Left = location.X,
                Top = location.Y,
                Right = location.X + GetState_XSize(),
                Bottom = location.Y - GetState_YSize()
            };
        }

        #endregion

        #region -- Entries

        /// <summary>
        /// The entries among the children, in child order.
        /// </summary>
        public List<SchBasicEntry> GetEntries()
        {
            var entries = new List<SchBasicEntry>();
            for (int i = 0; i < ObjectsCount(); i++)
            {
                if (GetObject(i) is SchBasicEntry entry)
                {
                    entries.Add(entry);
                }
            }
            return entries;
        }

        /// <summary>
        /// Puts every entry back on the border from its side and distance from the top.
        /// </summary>
        public void UpdateEntriesLocations()
        {
            foreach (SchBasicEntry entry in GetEntries())
            {
                entry.SetLocationFromSideAndDistanceFromTop(this);
            }
            InvalidateBoundsRect(true);
        }

        #endregion
    }
}

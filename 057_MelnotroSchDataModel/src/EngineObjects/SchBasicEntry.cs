using System.Collections.Generic;
using Melnotro.Sch.DataModel.EngineObjects.Utils;
using Melnotro.Sch.DataModel.Objects;
using Melnotro.Sch.DataModel.Preferences;
using Rt_Schematic;
using rt_basic;
using SCHInterfaces;

namespace Melnotro.Sch.DataModel.EngineObjects
{
    /// <summary>
    /// Base of the entries placed on the side of a sheet symbol or harness connector. Side,
    /// distance from the top, name, harness type and text attributes live on the data object;
    /// whether the entry carries a harness is held here.
    /// </summary>
    public abstract class SchBasicEntry : SchGraphicalObject, IBasicEntry
    {
        private bool isHarnessObject;
        private bool harnessTypeInferred;

        public new SchDataBasicEntry DataObject => GetDataObject() as SchDataBasicEntry;

        protected SchBasicEntry(SchDataBasicEntry dataObject)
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
                   | ParameterUtils.Process(parameters, "Name", SetState_Name)
                   | ParameterUtils.Process(parameters, "HarnessType", SetState_HarnessType)
                   | ParameterUtils.Process(parameters, "DistanceFromTop", SetState_DistanceFromTop)
                   | ParameterUtils.Process(parameters, "TextColor", SetState_TextColor)
                   | ParameterUtils.Process(parameters, "TextFontID", SetState_TextFontID)
                   | ParameterUtils.Process(parameters, "TextStyle", delegate(int v) { SetState_TextStyle((TBusTextStyle)v); })
                   | ParameterUtils.Process(parameters, "Side", delegate(int v) { SetState_Side((TLeftRightSide)v); });
        }

        #region -- Getters and setters

        public virtual TLeftRightSide GetState_Side()
        {
            return DataObject.GetSide();
        }

        public virtual void SetState_Side(TLeftRightSide value)
        {
            DataObject.SetSide(value);
        }

        public int GetState_DistanceFromTop()
        {
            return DataObject.GetDistanceFromTop();
        }

        public void SetState_DistanceFromTop(int value)
        {
            DataObject.SetDistanceFromTop(value);
        }

        public string GetState_Name()
        {
            return DataObject.GetName();
        }

        public void SetState_Name(string value)
        {
            DataObject.SetName(value);
        }

        public string GetState_HarnessType()
        {
            return DataObject.GetHarnessType();
        }

        public virtual void SetState_HarnessType(string value)
        {
            DataObject.SetHarnessType(value);
        }

        public uint GetState_TextColor()
        {
            return DataObject.GetTextColor();
        }

        public void SetState_TextColor(uint value)
        {
            DataObject.SetTextColor(value);
        }

        public int GetState_TextFontID()
        {
            return DataObject.GetTextFontID();
        }

        public void SetState_TextFontID(int value)
        {
            DataObject.SetTextFontID(value);
        }

        public TBusTextStyle GetState_TextStyle()
        {
            return DataObject.GetTextStyle();
        }

        public void SetState_TextStyle(TBusTextStyle value)
        {
            DataObject.SetTextStyle(value);
        }

        public bool GetState_IsHarnessObject()
        {
            return isHarnessObject;
        }

        public void SetState_IsHarnessObject(bool value)
        {
            isHarnessObject = value;
        }

        /// <summary>
        /// Whether the harness type was taken from what the entry connects to rather than set.
        /// </summary>
        public bool GetState_HarnessTypeInferred()
        {
            return harnessTypeInferred;
        }

        public void SetState_HarnessTypeInferred(bool value)
        {
            harnessTypeInferred = value;
        }

        /// <summary>
        /// Entries show their name.
        /// </summary>
        public virtual string GetState_DisplayString()
        {
            return GetState_Name();
        }

        public override string GetState_Text()
        {
            return GetState_Name();
        }

        public override void SetState_Text(string text)
        {
            SetState_Name(text);
        }

        /// <summary>
        /// Length of the entry's symbol along its side's normal; plain entries have none.
        /// </summary>
        public virtual int GetState_SymbolWidth()
        {
            return 0;
        }

        #endregion

        #region -- Side

        /// <summary>
        /// Entries on the top or bottom side are vertical.
        /// </summary>
        public virtual bool IsVertical()
        {
            TLeftRightSide side = GetState_Side();
            return side == TLeftRightSide.eTop || side == TLeftRightSide.eBottom;
        }

        /// <summary>
        /// Moves the entry to the opposite side; entries that cannot change side keep it.
        /// </summary>
        public virtual void SwapSide()
        {
        }

        /// <summary>
        /// Swaps input and output; entries without a direction have nothing to toggle.
        /// </summary>
        public virtual void ToggleIOType()
        {
        }

        /// <summary>
        /// Places the entry on its container's border. The container's location is its top-left
        /// corner; the distance runs down the left and right sides and rightwards along the top
        /// and bottom ones.
        /// </summary>
        public IRectangularEntryContainer GetState_OwnerEntryContainer()
        {
            return Container as IRectangularEntryContainer;
        }

        public virtual void SetLocationFromSideAndDistanceFromTop(IRectangularEntryContainer entriesContainer)
        {
            if (entriesContainer == null)
            {
                return;
            }

            TLocation topLeft = entriesContainer.GetState_Location();
            int distance = GetState_DistanceFromTop();
            TLocation location = topLeft;
            switch (GetState_Side())
            {
                case TLeftRightSide.eRight:
                    location.X += entriesContainer.GetState_XSize();
                    location.Y -= distance;
                    break;
                case TLeftRightSide.eTop:
                    location.X += distance;
                    break;
                case TLeftRightSide.eBottom:
                    location.X += distance;
                    location.Y -= entriesContainer.GetState_YSize();
                    break;
                default:
                    location.Y -= distance;
                    break;
            }

            SetState_Location(location);
        }

        #endregion

        protected override void CopyFieldsTo(SchBasicContainer container)
        {
            base.CopyFieldsTo(container);
            if (container is SchBasicEntry entry)
            {
                entry.isHarnessObject = isHarnessObject;
                entry.harnessTypeInferred = harnessTypeInferred;
            }
        }
    }
}

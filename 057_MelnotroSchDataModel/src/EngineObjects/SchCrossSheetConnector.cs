/*
 * Cross-sheet connector that keeps an optional child parameter named "CrossRef" positioned beside
 * its own body. SetState_CrossRef creates or updates that parameter and then calls RotateBy90 with
 * no rotation, and RotateBy90 is where placement happens. There the parameter is put a fixed Gap
 * past the connector's own bounds along its orientation, unless it was moved by hand. Manual moves
 * are detected by comparing the parameter's location with lastCrossRefParamLocation, so MoveToXY
 * and MoveByXY shift that remembered location by the same delta as the connector.
 * resetCrossRefParamLocation forces one placement after a new parameter is made.
 */
using Melnotro.Sch.DataModel.EngineObjects.BaseObjects;
using Melnotro.Sch.DataModel.EngineObjects.Utils;
using BoundingRectangle = Melnotro.Sch.DataModel.EngineObjects.Utils.BoundingRectangle;
using Melnotro.Sch.DataModel.Objects;
using Melnotro.Sch.DataModel.Preferences;
using Melnotro.Sch.DataModel.Utils;
using Rt_Schematic;
using SCHInterfaces;

namespace Melnotro.Sch.DataModel.EngineObjects
{
    public class SchCrossSheetConnector : SchPowerObject, ICrossSheetConnector, ISchCrossReferenceObject
    {
        /// <summary>
        /// Typed view of the underlying data object; it is null if the data object is not a
        /// SchDataCrossSheetConnector.
        /// </summary>
        public new SchDataCrossSheetConnector DataObject
        {
            get
            {
                return GetDataObject() as SchDataCrossSheetConnector;
            }
        }

        /// <summary>
        /// Distance, in the same units as locations and bounds, between the connector's own bounds
        /// and the CrossRef parameter when RotateBy90 places it.
        /// </summary>
        private const int Gap = 200000;

        // Location of the last placed/modified CrossRef parameter.
        // If the parameter's location is equal to this, then the parameter was not manually moved.
        private rt_basic.TLocation lastCrossRefParamLocation;
        /// <summary>
        /// When true, the next RotateBy90 places the CrossRef parameter even if its location
        /// differs from lastCrossRefParamLocation. RotateBy90 clears the flag after that one
        /// placement.
        /// </summary>
        private bool resetCrossRefParamLocation;

        protected SchCrossSheetConnector(SchDataCrossSheetConnector dataObject)
            : base(dataObject)
        {
        }

        public static SchCrossSheetConnector Create(SchDataCrossSheetConnector dataObject)
        {
            var instance = new SchCrossSheetConnector(dataObject);
            instance.Init();

            return instance;
        }

        protected override SchBasicContainer CreateInstance(object dataObject)
        {
            return Create(dataObject as SchDataCrossSheetConnector);
        }

        public override TObjectId GetState_ObjectId()
        {
            return TObjectId.eCrossSheetConnector;
        }

        public override void SetState_Default(TUnitSystem unit, bool isNewObject, bool byDataObject)
        {
            base.SetState_Default(unit, isNewObject, byDataObject);

            // Start with no remembered parameter location and no pending forced placement.
            this.lastCrossRefParamLocation.X = 0;
            this.lastCrossRefParamLocation.Y = 0;
            this.resetCrossRefParamLocation = false;

            // Only objects not restored from a data object get the default text.
            if (!byDataObject)
            {
                SetState_Text("OffSheet");
            }
        }

        /// <summary>
        /// Increments the connector text with incStringA through GeneralStringInc; null inputs
        /// become empty. The text rectangle is invalidated afterwards so it is measured again.
        /// </summary>
        public override void IncrementString(string incStringA, string incStringB, bool removeLeadingZero)
        {
            incStringA = incStringA ?? string.Empty;
            incStringB = incStringB ?? string.Empty;

            string text = GetState_Text();
            RtUtilEx.GeneralStringInc(ref text, incStringA, removeLeadingZero);
            SetState_Text(text);

            InvalidateTextRect();
        }

        public override void MoveToXY(int x, int y)
        {
            // Shift the remembered location by the same delta as the move, e.g. going from
            // (100,100) to (300,50) adds (200,-50), so a parameter shifted by that delta still
            // matches and is not treated as moved by hand.
            rt_basic.TLocation location = GetState_Location();
            this.lastCrossRefParamLocation.X += x - location.X;
            this.lastCrossRefParamLocation.Y += y - location.Y;

            base.MoveToXY(x, y);
        }

        /// <summary>
        /// The cross-sheet style is stored in the power-object style field by a cast, so the
        /// numeric values of the two enums stand for each other.
        /// </summary>
        public TCrossSheetConnectorStyle GetCrossSheetConnectorStyle()
        {
            return (TCrossSheetConnectorStyle)GetState_Style();
        }

        public void SetCrossSheetConnectorStyle(TCrossSheetConnectorStyle value)
        {
            SetState_Style((TPowerObjectStyle)value);
        }

        public void SetState_CrossRef(string value)
        {
            value = value ?? string.Empty;

            var location = GetState_Location();

            ISchParameter cr = GetState_ParameterByName("CrossRef");
            // For an existing parameter only the text changes; RotateBy90 with eR0 then redoes
            // placement unless the parameter was moved by hand.
            if (cr != null)
            {
                cr.SetState_Text(value);
                RotateBy90(location, TRotationBy90.eR0);

                return;
            }

            // Fall back to the preferences' default unit system when there is no owner document.
            TUnitSystem unit = GetOwnerDocumentExt()?.GetState_UnitSystem() ?? SchDataPreferences.Instance.GetDefaultUnitSystem();

            cr = AddParameter(TParameterType.eSchString, "CrossRef", value);
            cr.SetState_ShowName(false);
            cr.SetState_ReadOnlyState(TParameter_ReadOnlyState.eParameter_ReadOnlyState_NameAndValue);
            // The hidden state comes from the shared default for this unit system.
            cr.SetState_IsHidden(GetState_DefaultCrossRefHidden(unit));
            cr.SetState_Justification(TTextJustification.eJustify_CenterLeft);
            cr.SetState_EnableDraw(true);

            // Rotate the parameter B4.40 PCSCH-18244
            cr.RotateBy90(location, DataObject.GetOrientation());

            // A fresh parameter would not match the remembered location, so force the placement
            // done by the eR0 rotation below.
            this.resetCrossRefParamLocation = true;
            RotateBy90(location, TRotationBy90.eR0);
        }

        /// <summary>
        /// Returns an empty string when the connector has no CrossRef parameter.
        /// </summary>
        public string GetState_CrossRef()
        {
            ISchParameter cr = GetState_ParameterByName("CrossRef");
            if (cr == null)
            {
                return string.Empty;
            }

            return cr.GetState_Text();
        }

        public string GetState_CrossRefObjectsInfo()
        {
            return CrossReferenceObjectUtils.GetCrossRefObjectsInfo(this);
        }

        public void DeleteCrossRef()
        {
            // No effect when there is no CrossRef parameter.
            ISchParameter cr = GetState_ParameterByName("CrossRef");
            if (cr != null)
            {
                RemoveParameter(cr);
            }
        }

        public virtual void SetState_DefaultCrossRefHidden(TUnitSystem argUnitSystem, bool value)
        {
            // The default is kept on the factory's global object for this object id and unit
            // system.
            var globalObject = ObjectsFactory.Instance.GetGlobalObject(GetState_ObjectId(), argUnitSystem) as SchCrossSheetConnector;
            if (globalObject != null)
            {
                globalObject.SetState_DefaultCrossRefHidden(argUnitSystem, value);
            }
        }

        public virtual bool GetState_DefaultCrossRefHidden(TUnitSystem argUnitSystem)
        {
            // Returns false when the factory has no global object for this id and unit system.
            var globalObject = ObjectsFactory.Instance.GetGlobalObject(GetState_ObjectId(), argUnitSystem) as SchCrossSheetConnector;
            if (globalObject != null)
            {
                return globalObject.GetState_DefaultCrossRefHidden(argUnitSystem);
            }
            return false;
        }

        protected override ISchParameter DoAddParameter()
        {
            ISchParameter parameter = base.DoAddParameter();

            // New parameters start at the top-left corner of the rectangle covering all visible
            // children.
            var br = new BoundingRectangle.BrAllVisibleChildren(this);
            Basic.TCoordRect bounds = br.Calculate();

            parameter.MoveToXY(bounds.Left, bounds.Top);

            return parameter;
        }

        public override void RotateBy90(rt_basic.TLocation centerLocation, TRotationBy90 rotateBy)
        {
            ISchParameter cr = GetState_ParameterByName("CrossRef");

            // Parameter location before rotation, used to tell whether it still sits where it was
            // last placed.
            rt_basic.TLocation compareLocationCr = new rt_basic.TLocation()
            {
                X = 0,
                Y = 0,
            };
            if (cr != null)
            {
                compareLocationCr = cr.GetState_Location();
            }

            base.RotateBy90(centerLocation, rotateBy);

            if (cr != null)
            {
                cr.RotateBy90(centerLocation, rotateBy);

                // A parameter whose pre-rotation location differs from the remembered one was
                // moved by hand, so it keeps the position its own rotation gave it.
                if (!resetCrossRefParamLocation)
                {
                    if (lastCrossRefParamLocation.X != compareLocationCr.X ||
                        lastCrossRefParamLocation.Y != compareLocationCr.Y)
                    {
                        return;
                    }
                }
                resetCrossRefParamLocation = false;

                Basic.TCoordRect childrenBounds = GetState_OwnBoundingRectangle();

                compareLocationCr = GetState_Location();
                // Place the parameter Gap past the connector's own bounds along its orientation.
                // For example, at eR0 with location X 1000 and bounds 500000 wide, X becomes 1000
                // + 200000 + 500000 = 701000; eR180 and eR270 subtract the same offsets.
                switch (GetState_Orientation())
                {
                    case TRotationBy90.eR0:
                        compareLocationCr.X += Gap + childrenBounds.Right - childrenBounds.Left;
                        break;
                    case TRotationBy90.eR90:
                        compareLocationCr.Y += Gap + childrenBounds.Top - childrenBounds.Bottom;
                        break;
                    case TRotationBy90.eR180:
                        compareLocationCr.X -= Gap + childrenBounds.Right - childrenBounds.Left;
                        break;
                    case TRotationBy90.eR270:
                        compareLocationCr.Y -= Gap + childrenBounds.Top - childrenBounds.Bottom;
                        break;
                }
                // Remember the placed location so later moves and rotations can detect manual
                // edits.
                lastCrossRefParamLocation = compareLocationCr;
                cr.SetState_Location(compareLocationCr);
            }
        }

        public override void MoveByXY(int x, int y)
        {
            // Stop cr parameter from being treated as "Manual".
            this.lastCrossRefParamLocation.X += x;
            this.lastCrossRefParamLocation.Y += y;

            base.MoveByXY(x, y);
        }
    }
}

/*
 * Wraps a harness entry data object and layers connector-aware behaviour on top of the inherited
 * entry logic. Most of that behaviour first locates the owning harness connector with
 * GetOwnerHarnessConnector. The entry's side is derived from the connector's side, its harness
 * type is cleared when it matches the connector's, and dimming the entry switches off the
 * connector's brace highlight. For format version 2 files, the side is copied from the data object
 * after import and written back to it before export.
 */
using Melnotro.Dxp.Classes;
using Melnotro.Dxp.Interfaces;
using Melnotro.Sch.DataModel.Objects;
using Melnotro.Sch.DataModel.Utils;
using Melnotro.Sch.Interfaces;
using System;
using Rt_Schematic;

namespace Melnotro.Sch.DataModel.EngineObjects
{
    //! Class for ISch_HarnessEntry interface.
    public class SchHarnessEntry : SchBasicEntry, Rt_Schematic.ISch_HarnessEntry, SCHInterfaces.ISchHarnessEntry
    {
        #region Construction

        private SchDataHarnessEntry DataObject { get; }

        //! Class constructor.
        protected SchHarnessEntry(SchDataHarnessEntry dataObject)
            : base(dataObject)
        {
            // When the argument is null, the data object already held by the base class is used
            // instead, provided it is a SchDataHarnessEntry.
            DataObject = dataObject ?? base.DataObject as SchDataHarnessEntry;
        }

        //! Create an instance of the SchHarnessEntry.
        public static SchHarnessEntry Create(SchDataHarnessEntry dataObject)
        {
            // Instances are built only through this factory so that Init runs before the object is
            // handed out.
            var o = new SchHarnessEntry(dataObject);
            o.Init();
            return o;
        }

        #endregion

        //! Create an instance of the SchHarnessEntry.
        protected override SchBasicContainer CreateInstance(object dataObject)
        {
            // The cast yields null for any other data type, and the constructor then falls back to
            // the base data object.
            return Create(dataObject as SchDataHarnessEntry);
        }

        public ISch_HarnessConnector GetState_SchOwnerHarnessConnector()
        {
            return GetOwnerHarnessConnector();
        }

        //! Returns the harness connector that this entry is owned by.
        public SCHInterfaces.ISchHarnessConnector GetState_OwnerHarnessConnector()
        {
            return GetOwnerHarnessConnector();
        }

        //! Set the name of the harness entry from string.
        public void SetState_FromHarnessDefinitionEntry(string harnessDefinitionEntry)
        {
            harnessDefinitionEntry = harnessDefinitionEntry ?? string.Empty;
            // Only a recognised harness id string is split into an id and an element name. Any
            // other string becomes the name as a whole and leaves the harness type unchanged.
            if (RtUtilEx.IsHarnessIdString(harnessDefinitionEntry))
            {
                RtUtilEx.ExtractHarnessIdAndInstanceName(harnessDefinitionEntry, out string harnessId, out string harnessElementName);

                SetState_Name(harnessElementName);

                // This goes through the override below, so an id equal to the connector's type is
                // stored as empty.
                SetState_HarnessType(harnessId);
            }
            else
            {
                SetState_Name(harnessDefinitionEntry);
            }
        }

        //! Set's the dim state of the entry.
        /*! Dimming the Harness entry is also dims the Harness Connector. */
        public override void SetState_Dimmed(bool value)
        {
            base.SetState_Dimmed(value);

            var connector = GetOwnerHarnessConnector();
            // The brace highlight is the inverse of the dim flag. Without an owning connector,
            // only the entry itself is dimmed.
            connector?.SetState_HighlightBrace(!value);
        }

        public override void SetState_HarnessType(string value)
        {
            value = value ?? string.Empty;
            var connector = GetOwnerHarnessConnector();
            // The entry stores only a type that differs from its connector's, compared
            // case-insensitively. For example, with connector type "USB" and value "usb", an empty
            // string is stored.
            if (connector != null && string.Equals(value, connector.GetState_HarnessType(), StringComparison.OrdinalIgnoreCase))
            {
                base.SetState_HarnessType(string.Empty);
            }
            else
            { 
                base.SetState_HarnessType(value);
            }
        }

        //!  Returns the side of the harness entry.
        public override TLeftRightSide GetState_Side()
        {
            var connector = GetOwnerHarnessConnector();
            if (connector != null)
            {
                // The side is always computed from the connector rather than read from stored
                // state. With no connector, it defaults to the left side.
                return RtUtilEx.GetOppositeSide(connector.GetState_Side());
            }
            return TLeftRightSide.eSchDev_LeftSide;
        }
        //! Returns the width of the symbol, which by default is 200000.
        /*! \returns 200000. */
        public override int GetState_SymbolWidth()
        {
            // The width is fixed and does not depend on the name or text length.
            return 200000;
        }

        //! Returns description of the harness entry.
        public override string GetState_IdentifierString()
        {
            string identifier = GetState_Name();
            // For example, name "D0" with harness type "Bus" gives "D0 {Bus}".
            if (GetState_IsHarnessObject())
            {
                identifier = identifier + " {" + GetState_HarnessType() + "}";
            }
            return identifier;
        }

        public override bool IsVertical()
        {
            var side = GetState_Side();
            // Top and bottom sides mean the entry is laid out vertically, while left and right
            // sides mean it is horizontal.
            return side == TLeftRightSide.eSchDev_BottomSide || side == TLeftRightSide.eSchDev_TopSide;
        }

        public override bool Import_FromUser()
        {
            throw new NotImplementedException(GetType().Name +"." + System.Reflection.MethodBase.GetCurrentMethod().Name);
        }

        public override TObjectId GetState_ObjectId()
        {
            return TObjectId.eHarnessEntry;
        }

        public override void HandleAfterImportEvent(RT_SchDataModel.TFileFormatVersion fileFormatVersion)
        {
            base.HandleAfterImportEvent(fileFormatVersion);

            // This makes sense before version 10. The version 10 saves and reads this property.
            if (fileFormatVersion == RT_SchDataModel.TFileFormatVersion.eMelnotro_Format_Version_2)
            {
                // Only version 2 files take this path, where the side stored in the data object is
                // pushed into the engine state.
                SetState_Side(DataObject.GetSide());
            }
        }

        public override void HandleBeforeExportEvent(RT_SchDataModel.TFileFormatVersion fileFormatVersion)
        {
            base.HandleBeforeExportEvent(fileFormatVersion);

            // This makes sense before version 10. The version 10 saves and reads this property.
            if (fileFormatVersion == RT_SchDataModel.TFileFormatVersion.eMelnotro_Format_Version_2)
            {
                // This mirrors the import step by writing the currently computed side into the
                // data object so that the file stores it.
                DataObject.SetSide(GetState_Side());
            }
        }

        /// <summary>
        /// The search uses the current Container, or the original container when there is none. It
        /// accepts that container or its own container if either is a SchHarnessConnector, and any
        /// deeper nesting returns null.
        /// </summary>
        private SchHarnessConnector GetOwnerHarnessConnector()
        {
            SchBasicContainer container;
            if (Container != null)
            {
                container = Container as SchBasicContainer;
            }
            else
            {
                container = GetState_OriginalContainer() as SchBasicContainer;
            }

            if (container != null)
            {
                if (container is SchHarnessConnector connector)
                {
                    return connector;
                }
                if (container.Container != null)
                {
                    if (container.Container is SchHarnessConnector connection)
                    {
                        return connection;
                    }
                }
            }
            return null;
        }
    }
}

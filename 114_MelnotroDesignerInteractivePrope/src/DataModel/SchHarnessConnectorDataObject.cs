/*
 * Presents a harness connector to the properties panel. Connector-level properties are sent to the
 * host through CallDomainSetter, followed by a change notification. The connector's type label and
 * its entries are child objects that GetChildren finds by walking the connector's first level with
 * a schematic iterator filtered by object id. Each type-label accessor looks the label up again
 * and does nothing, or returns 0, false or default, when there is none. Entries are cached as
 * wrappers, and AddEntry and RemoveWrapper clear that cache so the next read rebuilds it.
 */
using Melnotro.Designer.InteractiveProperties.Contracts;
using System.Linq;
using Melnotro.Designer.InteractiveProperties.Providers.SCH.Contract;
using Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel.Contracts;
using Melnotro.Edp.Interfaces.Extensions;
using Rt_Schematic;

namespace Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel
{
    /// <summary>
    /// Properties-panel model for a harness connector: its location, border and fill. A harness
    /// connector is always filled, so only the fill color can change.
    /// </summary>
    public class SchHarnessConnectorDataObject : SchRectangularGroupDataObject, ILineStyleDataObject, IFillDataObject,
        IWrapperGroupEditDataObject<SchHarnessEntryWrapper>, INavigableToParameterDataObject, ISchHarnessConnector
    {
        /// <summary>
        /// Null until Entries is first read, and again after an entry is added or removed.
        /// </summary>
        private SchHarnessEntryWrapperCollection entries;
        /// <summary>
        /// Created once, but its delegates look up the label on every call, so it always reflects
        /// the current label.
        /// </summary>
        private SchFontWrapper connectorTypeFont;

        public SchHarnessConnectorDataObject() { }

        public SchHarnessConnectorDataObject(ISch_HarnessConnector parentObject, IDataObjectHelper DataObjectHelper)
            : base(parentObject, DataObjectHelper) { }

        protected new ISch_HarnessConnector ParentObject => base.ParentObject as ISch_HarnessConnector;

        public override int ObjectId => (int)TObjectId.eHarnessConnector;

        public string LineStyleName => "Line Style";

        public bool ShowLineStyleVisible => false;

        public bool IsLineVisible { get; set; } = true;

        public bool ShowLineWidth => true;

        public TSize LineWidth
        {
            get => ParentObject.GetState_LineWidth();
            set
            {
                CallDomainSetter(val => ParentObject.SetState_LineWidth(val), value);
                OnPropertyChanged();
            }
        }

        public uint LineColor
        {
            get => Color;
            set => Color = value;
        }

        /// <summary>
        /// A harness connector is always drawn solid, so the solid toggle is hidden, IsSolid always
        /// reads true and writes to it are dropped.
        /// </summary>
        public bool ShowIsSolid => false;

        public bool IsSolid
        {
            get => true;
            set { }
        }

        public uint FillColor
        {
            get => AreaColor;
            set => AreaColor = value;
        }

        public TRotationBy90 Rotation
        {
            get => ParentObject.GetState_Orientation();
            set
            {
                CallDomainSetter(val => ParentObject.SetState_Orientation(val), value);
                OnPropertyChanged();
            }
        }

        public int PrimaryConnectionPosition
        {
            get => ParentObject.GetState_PrimaryConnectionPosition();
            set
            {
                CallDomainSetter(val => ParentObject.SetState_PrimaryConnectionPosition(val), value);
                OnPropertyChanged();
            }
        }

        public string HarnessType
        {
            get => ParentObject.GetState_HarnessType();
            set
            {
                CallDomainSetter(val => ParentObject.SetState_HarnessType(val), value);
                OnPropertyChanged();
            }
        }

        /// <summary>Whether the connector's type label is shown: the host keeps the opposite, a hide flag.</summary>
        public bool ShowName
        {
            // The flag is inverted both ways: when the host's hide flag is true, ShowName reads
            // false, and setting ShowName to true sends false.
            get => !ParentObject.GetState_HideHarnessConnectorType();
            set
            {
                CallDomainSetter(val => ParentObject.SetState_HideHarnessConnectorType(!val), value);
                OnPropertyChanged();
            }
        }

        public TBusTextStyle TextStyle
        {
            get => ParentObject.GetState_TextStyle();
            set
            {
                CallDomainSetter(val => ParentObject.SetState_TextStyle(val), value);
                OnPropertyChanged();
            }
        }

        /// <summary>The label that shows the connector's type, the first of its kind inside the connector.</summary>
        private ISch_HarnessConnectorType ConnectorType => GetChildren<ISch_HarnessConnectorType>(TObjectId.eHarnessConnectorType).FirstOrDefault();

        /// <summary>
        /// Setting X first reads the current Y through a second lookup and then writes both: with Y
        /// at 50, setting X to 100 moves the label to (100, 50).
        /// </summary>
        public int ConnectorTypeX
        {
            get => ConnectorType?.GetState_Location().X ?? 0;
            set => SetConnectorTypeLocation(value, ConnectorTypeY);
        }

        public int ConnectorTypeY
        {
            get => ConnectorType?.GetState_Location().Y ?? 0;
            set => SetConnectorTypeLocation(ConnectorTypeX, value);
        }

        public bool ConnectorTypeAutoposition
        {
            get => ConnectorType?.GetState_Autoposition() ?? false;
            set
            {
                // One lookup is held in a local, so the null check and the lambda use the same
                // label.
                var type = ConnectorType;
                if (type != null)
                {
                    // The label, not the connector, is passed as the object being changed.
                    InvokeDomainMethod(type, () => type.SetState_Autoposition(value));
                }
            }
        }

        public TRotationBy90 ConnectorTypeRotation
        {
            get => ConnectorType?.GetState_Orientation() ?? default;
            set
            {
                var type = ConnectorType;
                if (type != null)
                {
                    InvokeDomainMethod(type, () => type.SetState_Orientation(value));
                }
            }
        }

        /// <summary>
        /// Font id and color read as 0 while the connector has no type label.
        /// </summary>
        public SchFontWrapper ConnectorTypeFont => connectorTypeFont ??= SchFontWrapper.GetFont(() => ConnectorType?.GetState_FontId() ?? 0, () => ConnectorType?.GetState_Color() ?? 0);

        public void SetConnectorTypeFontId(int fontId)
        {
            var type = ConnectorType;
            if (type != null)
            {
                InvokeDomainMethod(type, () => type.SetState_FontId(fontId));
            }
        }

        public void SetConnectorTypeColor(uint color)
        {
            var type = ConnectorType;
            if (type != null)
            {
                InvokeDomainMethod(type, () => type.SetState_Color(color));
            }
        }

        private void SetConnectorTypeLocation(int x, int y)
        {
            var type = ConnectorType;
            if (type != null)
            {
                // A new location is built from both coordinates, since the host takes X and Y
                // together.
                InvokeDomainMethod(type, () => type.SetState_Location(new rt_basic.TLocation { X = x, Y = y }));
            }
        }

        /// <summary>The entries on the connector's first level, read once and kept until an entry is added or removed.</summary>
        public SchHarnessEntryWrapperCollection Entries
        {
            get
            {
                if (entries == null)
                {
                    // The collection is given this object as its only data object, and each
                    // wrapper is given this object too.
                    entries = new SchHarnessEntryWrapperCollection(new IDataObject[] { this });
                    entries.AddRange(GetChildren<ISch_HarnessEntry>(TObjectId.eHarnessEntry).Select(entry => new SchHarnessEntryWrapper(entry, this)));
                }

                return entries;
            }
        }

        /// <summary>Places a new entry, made by the schematic server, in the connector.</summary>
        public void AddEntry()
        {
            // Nothing happens when SchIntf is null or the factory returns no harness entry.
            if (SchIntf?.SchObjectFactory(TObjectId.eHarnessEntry, TObjectCreationMode.eCreate_Default) is ISch_HarnessEntry entry)
            {
                InvokeDomainMethod(() => ParentObject.AddSchObject(entry));
                // Clearing the cache before the notification makes a listener that re-reads
                // Entries see the new entry.
                entries = null;
                OnPropertyChanged(nameof(Entries));
            }
        }

        public void RemoveWrapper(SchHarnessEntryWrapper wrapper)
        {
            // Only wrappers around a harness entry are removed; any other wrapper is ignored and
            // the cache is kept.
            if (wrapper.WrappedObject is ISch_HarnessEntry entry)
            {
                InvokeDomainMethod(() => ParentObject.RemoveSchObject(entry));
                entries = null;
                OnPropertyChanged(nameof(Entries));
            }
        }

        private T[] GetChildren<T>(TObjectId objectId) where T : class
        {
            // Returns an empty array, not null, when there is no parent or the host gives no
            // iterator.
            var iterator = ParentObject?.SchIterator_Create();
            if (iterator == null)
            {
                return new T[0];
            }

            try
            {
                var objectSet = new TObjectSet(objectId);
                iterator.AddFilter_ObjectSet(ref objectSet);
                // First level only, so objects nested inside the matched children are not
                // returned.
                iterator.SetState_IterationDepth(TIterationDepth.eIterateFirstLevel);
                // ToArray finishes the walk before the finally block destroys the iterator, so
                // callers never enumerate a destroyed iterator.
                return iterator.GetSchObjects<T>().ToArray();
            }
            finally
            {
                // Runs even when the walk throws, so every iterator created here is handed back to
                // the connector.
                ParentObject.SchIterator_Destroy(ref iterator);
            }
        }

        /// <summary>
        /// Null whenever Document is not a schematic document.
        /// </summary>
        public SCHInterfaces.ISchDocument CurrentDocument => Document as SCHInterfaces.ISchDocument;

        public SCHInterfaces.IGraphicalObject WrappedGraphicalObject => ParentObject as SCHInterfaces.IGraphicalObject;

        /// <summary>A harness connector stands on the sheet itself, inside no other object.</summary>
        public SCHInterfaces.IGraphicalObject WrappedContainerGraphicalObject => null;

        /// <summary>A harness connector has no parameter to go to; navigation goes to the connector itself.</summary>
        public SCHInterfaces.IGraphicalObject GetParameterByName(string parameterName) => null;
    }
}

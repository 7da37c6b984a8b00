using System;
using Melnotro.Designer.InteractiveProperties.Common;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Edp.Classes.Utils;
using DXP;
using Rt_Schematic;
using RT_ClientServerInterface;

namespace Melnotro.Designer.InteractiveProperties.DataModel
{
    /// <summary>
    /// Schematic base data object. It holds the server interfaces shared by all instances and
    /// caches the document's measurement system per instance.
    /// </summary>
    public abstract class BaseSchDataObject : BaseDataObject, IMeasurementSystemProvider
    {
        /// <summary>
        /// Static fields, so one set of server references serves every data object in the process
        /// and is filled lazily by the first Initialize.
        /// </summary>
        private static ISch_ServerInterface schIntf;
        private static IProcessControl schProcessControl;
        private MeasurementSystem? measurementSystem;

        static BaseSchDataObject()
        {
            // Releases the shared COM references when the process exits, since no instance owns
            // them.
            AppDomain.CurrentDomain.ProcessExit += BaseSchDataObjectStaticDestructor;
        }

        /// <summary>
        /// Constructor used when creating the root data object.
        /// </summary>
        public BaseSchDataObject() { }

        /// <summary>
        /// Constructor used when creating data objects that are attached to other data objects (aka have parent objects).
        /// </summary>
        public BaseSchDataObject(object parentObject, IDataObjectHelper dataObjectHelper)
            : base(parentObject, dataObjectHelper)
        {
        }

        protected static ISch_ServerInterface SchIntf
        {
            get => schIntf;
            private set => schIntf = value;
        }

        protected static IProcessControl SchProcessControl
        {
            get => schProcessControl;
            private set => schProcessControl = value;
        }

        protected IEdpDataObjectHelper DataObjectHelper => base.DataObjectHelper as IEdpDataObjectHelper;

        public override DataObjectDomain GetDomain()
        {
            return DataObjectDomain.Schematic;
        }

        public override void Initialize()
        {
            base.Initialize();

            if (SchIntf == null)
            {
                // Fetched once and then reused. If the module is not an ISch_ServerInterface this
                // stays null and the next line throws.
                SchIntf = GlobalVars.Client.GetServerModuleByName("SCH") as ISch_ServerInterface;
            }
            if (SchProcessControl == null)
            {
                // Must follow the SchIntf lookup because the process control is obtained from that
                // module.
                SchProcessControl = (SchIntf as IServerModule).GetProcessControl();
            }
        }

        private static void BaseSchDataObjectStaticDestructor(object sender, EventArgs e)
        {
            // Process control is released before the server interface it came from, and both
            // fields are cleared so they are not used after release.
            ComObjectReleaser.ReleaseComObject(SchProcessControl);
            SchProcessControl = null;

            ComObjectReleaser.ReleaseComObject(SchIntf);
            SchIntf = null;
        }

        public virtual bool IsSchematicBlockObject { get; } = false;

        /// <summary>The document's object this data object wraps.</summary>
        public object GetSourceObject() => ParentObject;

        #region IMeasurementSystemProvider

        public event EventHandler<MeasurementChangedEventArgs> MeasurementSystemChanged;

        /// <summary>
        /// Defines whether represented data uses metric or imperial system.
        /// </summary>
        public MeasurementSystem MeasurementSystem
        {
            get
            {
                // Computed on first read and cached until ActualizeMeasurementSystem resets it.
                if (!measurementSystem.HasValue)
                {
                    measurementSystem = GetMeasurementSystem();
                }

                return measurementSystem.Value;
            }
        }

        /// <summary>
        /// Returns the measurement system derived from the unit used for the whole document.
        /// </summary>
        private MeasurementSystem GetMeasurementSystem()
        {
            // Without a document this falls back to auto-imperial, so objects not yet bound to a
            // document report imperial.
            return Converter.SchematicUnitsToMeasurementSystem(Document?.GetState_Unit() ?? TUnit.eAutoImperial);
        }

        /// <summary>
        /// Actualizes currently utilized measurement system and just emits the measurement system changed event.
        /// </summary>
        /// <param name="measurementSystem">Optional parameter to set a new measurement system before notifying subscribers</param>
        public void ActualizeMeasurementSystem(MeasurementSystem? measurementSystem = null)
        {
            // Passing null clears the cache, so the MeasurementSystem read below re-derives the
            // value from the document before the event fires. Passing a value overrides the
            // document's unit until the next reset.
            this.measurementSystem = measurementSystem;

            OnMeasurementSystemChanged(new MeasurementChangedEventArgs(MeasurementSystem));
        }

        protected virtual void OnMeasurementSystemChanged(MeasurementChangedEventArgs args)
        {
            MeasurementSystemChanged?.Invoke(this, args);
        }

        #endregion

        protected abstract ISch_Document Document { get; }
    }

}

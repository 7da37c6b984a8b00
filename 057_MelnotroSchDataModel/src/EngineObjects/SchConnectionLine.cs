using Melnotro.Sch.DataModel.Objects;
using Rt_Schematic;
using SCHInterfaces;

namespace Melnotro.Sch.DataModel.EngineObjects
{
    /// <summary>
    /// Connection line whose inferred flag also sets its line style.
    /// </summary>
    public class SchConnectionLine : SchLine, IConnectionLine
    {
        private bool isInferred;
        private string displayString;

        private TConnectionNodeType connectionTypeStart;
        private TConnectionNodeType connectionTypeEnd;

        protected SchConnectionLine(SchDataConnectionLine dataObject)
            : base(dataObject)
        {
        }

        public static SchConnectionLine Create(SchDataConnectionLine dataObject)
        {
            var instance = new SchConnectionLine(dataObject);
            instance.Init();
            return instance;
        }

        protected override SchBasicContainer CreateInstance(object dataObject)
        {
            return Create(dataObject as SchDataConnectionLine);
        }

        /// <summary>
        /// This is called after instance is created and when the document is created.
        /// This function uses the cached data objects to initialize the root object.
        /// Note: ObjectsFactory instantiates et al before setting any properties onto the 
        /// instance object. Therefore for these implicit object model instances, it is important 
        /// to set all the properties here except anything posted back to the DataObject (overrides)
        /// or ownership established directly in the constructor. A constructor is allowed to call 
        /// the virtual functions GetState_DataObject() or GetDataObject().
        /// </summary>
        public override void SetState_Default(TUnitSystem unit, bool isNewObject, bool byDataObject)
        {
            base.SetState_Default(unit, isNewObject, byDataObject);

            // Reset fields are held only on this object and are not restored from the data object.
            this.isInferred = false;

            this.displayString = string.Empty;

            this.connectionTypeStart = TConnectionNodeType.eConnectionNodeType_None;

            this.connectionTypeEnd = TConnectionNodeType.eConnectionNodeType_None;
        }

        public override TObjectId GetState_ObjectId()
        {
            return TObjectId.eConnectionLine;
        }

        public void SetState_ConnectionType_End(TConnectionNodeType connectionType)
        {
            this.connectionTypeEnd = connectionType;
        }

        public bool GetState_IsInferred()
        {
            return isInferred;
        }

        public string GetState_DisplayString()
        {
            return displayString;
        }

        public TConnectionNodeType GetState_ConnectionType_Start()
        {
            return connectionTypeStart;
        }

        public TConnectionNodeType GetState_ConnectionType_End()
        {
            return connectionTypeEnd;
        }

        public void SetState_IsInferred(bool value)
        {
            this.isInferred = value;

            // Inferred lines draw dotted, others solid; calling SetState_LineStyle directly
            // afterwards can make the style disagree with the flag.
            SetState_LineStyle(isInferred ? TLineStyle.eLineStyle_Dotted : TLineStyle.eLineStyle_Solid);
        }

        public void SetState_DisplayString(string value)
        {
            // Null is stored as empty so the getter never returns null.
            this.displayString = value ?? string.Empty;
        }

        public void SetState_ConnectionType_Start(TConnectionNodeType connectionType)
        {
            this.connectionTypeStart = connectionType;
        }
    }
}

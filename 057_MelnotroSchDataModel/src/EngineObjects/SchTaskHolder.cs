/*
 * Graphic object whose state lives on a SchDataTaskHolder. Create builds it and runs Init, which
 * applies defaults for a new object, and its text accessors map null to an empty string in both
 * directions.
 */
using Melnotro.Sch.DataModel.Objects;
using Melnotro.Sch.DataModel.Preferences;
using Rt_Schematic;

namespace Melnotro.Sch.DataModel.EngineObjects
{
    /// <summary>
    /// Task holder graphic; its text, instance name, name colour and process are stored on a
    /// SchDataTaskHolder.
    /// </summary>
    public class SchTaskHolder : SchGraphicalObject
    {
        private SchDataTaskHolder DataObject { get; }

        #region Construction

        protected SchTaskHolder(SchDataTaskHolder dataObject)
            : base(dataObject)
        {
            // With no data object passed in, falls back to the one the base container holds; the
            // as cast leaves null if that one is not a SchDataTaskHolder.
            DataObject = dataObject ?? ((SchContainer)this).DataObject as SchDataTaskHolder;
        }

        public static SchTaskHolder Create(SchDataTaskHolder dataObject)
        {
            var o = new SchTaskHolder(dataObject);
            o.Init();
            return o;
        }

        protected override SchBasicContainer CreateInstance(object dataObject)
        {
            return Create(dataObject as SchDataTaskHolder);
        }

        protected override void Init()
        {
            base.Init();
            SetState_Default(SchDataPreferences.Instance.GetDefaultUnitSystem(), isNewObject: true, CreatedByDataObject);
        }

        #endregion

        public override TObjectId GetState_ObjectId()
        {
            return TObjectId.eTaskHolder;
        }

        public override string GetState_Text()
        {
            // Never returns null: missing text reads as empty.
            return DataObject.GetText() ?? string.Empty;
        }

        public override void SetState_Text(string text)
        {
            DataObject.SetText(text ?? string.Empty);
        }
    }
}

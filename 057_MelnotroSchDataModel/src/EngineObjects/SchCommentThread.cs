/*
 * Engine object for a comment thread marker, built through Create so that Init runs once the
 * constructor is done. Init adds the default settings for a new object on top of the base
 * initialisation.
 */
using Melnotro.Sch.DataModel.Objects;
using Melnotro.Sch.DataModel.Preferences;
using Rt_Schematic;

namespace Melnotro.Sch.DataModel.EngineObjects
{
    /// <summary>
    /// Marker of a comment thread placed on a sheet.
    /// </summary>
    public class SchCommentThread : SchGraphicalObject
    {
        #region Construction

        protected SchCommentThread(SchDataCommentThread dataObject)
            : base(dataObject)
        {
        }

        public static SchCommentThread Create(SchDataCommentThread dataObject)
        {
            var o = new SchCommentThread(dataObject);
            o.Init();
            return o;
        }

        protected override SchBasicContainer CreateInstance(object dataObject)
        {
            return Create(dataObject as SchDataCommentThread);
        }

        protected override void Init()
        {
            base.Init();
            // The defaults follow the unit system the shared preferences report at the moment Init
            // runs.
            SetState_Default(SchDataPreferences.Instance.GetDefaultUnitSystem(), isNewObject: true, CreatedByDataObject);
        }

        #endregion

        public override TObjectId GetState_ObjectId()
        {
            return TObjectId.eCommentThread;
        }
    }
}

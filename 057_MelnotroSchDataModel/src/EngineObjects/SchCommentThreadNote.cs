/*
 * Engine object for a comment thread note that reuses the note behaviour and changes only the data
 * type it is built from and the object id it reports.
 */
using Melnotro.Sch.DataModel.Objects;
using Rt_Schematic;

namespace Melnotro.Sch.DataModel.EngineObjects
{
    /// <summary>
    /// Note of a comment thread placed on a sheet.
    /// </summary>
    public class SchCommentThreadNote : SchNote
    {
        #region Construction

        protected SchCommentThreadNote(SchDataCommentThreadNote dataObject)
            : base(dataObject)
        {
        }

        public static SchCommentThreadNote Create(SchDataCommentThreadNote dataObject)
        {
            var o = new SchCommentThreadNote(dataObject);
            o.Init();
            return o;
        }

        protected override SchBasicContainer CreateInstance(object dataObject)
        {
            // A data object of another type reaches Create as null through as.
            return Create(dataObject as SchDataCommentThreadNote);
        }

        #endregion

        public override TObjectId GetState_ObjectId()
        {
            return TObjectId.eCommentThreadNote;
        }
    }
}

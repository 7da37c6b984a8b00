using Melnotro.Sch.DataModel.Objects;

namespace Melnotro.Sch.DataModel.EngineObjects
{
    /// <summary>
    /// Hyperlink class (inherits form Label)
    /// </summary>
    public class SchHyperlink : SchLabel
    {
        #region Construction
        
        /// <summary>
        /// The hyperlink adds no state of its own; it only changes how the text and URL interact.
        /// </summary>
        protected SchHyperlink(SchDataHyperlink dataObject)
            : base(dataObject)
        {
        }
        
        //! Create an instance of the SchHyperlink.
        public static SchHyperlink Create(SchDataHyperlink dataObject)
        {
            var o = new SchHyperlink(dataObject);
            o.Init();
            return o;
        }

        #endregion

        //! Create an instance of the SchHyperlink.
        protected override SchBasicContainer CreateInstance(object dataObject)
        {
            return Create(dataObject as SchDataHyperlink);
        }

        public override Rt_Schematic.TObjectId GetState_ObjectId()
        {
            return Rt_Schematic.TObjectId.eHyperlink;
        }

        public override void SetState_Text(string text)
        {
            // we set the url since the hyperlink is using the text as a the URL (unlike the label which has url as a parameter)
            string url = GetState_Url();

            // also should store the old URL and put it back after the text is alterated by the base function
            base.SetState_Text (text ?? string.Empty);
            // Restoring the saved URL keeps it unchanged however the base class treats the new
            // text.
            SetState_Url(url ?? string.Empty);
        }
    }
}

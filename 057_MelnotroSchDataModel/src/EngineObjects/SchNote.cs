/*
 * Adds an author and a collapsed flag to a text frame, stored on a SchDataNote held in a private
 * field that shadows the base data object. Both values come in through SetFromParameters after the
 * text-frame keys and go out through AddFieldsToHash after the text-frame fields.
 */
using System.Collections.Generic;
using Melnotro.Sch.DataModel.EngineObjects.Utils;
using Melnotro.Sch.DataModel.Objects;
using Rt_Schematic;
using SCHInterfaces;

namespace Melnotro.Sch.DataModel.EngineObjects
{
    /// <summary>
    /// Text frame with an author that can be collapsed to its corner; both are stored on a
    /// SchDataNote.
    /// </summary>
    public class SchNote : SchTextFrame, Rt_Schematic.ISch_Note, INote
    {
        private SchDataNote DataObject { get; }

        #region Construction

        protected SchNote(SchDataNote dataObject)
            : base(dataObject)
        {
            // With no data object passed, the one held by the SchContainer base is cast to
            // SchDataNote; the property has only a getter, so this choice is fixed for the note's
            // life.
            DataObject = dataObject ?? ((SchContainer)this).DataObject as SchDataNote;
        }

        public static SchNote Create(SchDataNote dataObject)
        {
            var o = new SchNote(dataObject);
            o.Init();
            return o;
        }

        protected override SchBasicContainer CreateInstance(object dataObject)
        {
            return Create(dataObject as SchDataNote);
        }

        #endregion

        public override TObjectId GetState_ObjectId()
        {
            return TObjectId.eNote;
        }

        protected override bool SetFromParameters(Dictionary<string, string> parameters)
        {
            // | rather than || so Author and Collapsed are still processed when an earlier step
            // returned true; Collapsed also hands Process its getter.
            return base.SetFromParameters(parameters)
                | ParameterUtils.Process(parameters, "Author", SetState_Author)
                | ParameterUtils.Process(parameters, "Collapsed", SetState_Collapsed, GetState_Collapsed);
        }

        public override void AddFieldsToHash(IList<string> parameters)
        {
            base.AddFieldsToHash(parameters);
            this.AddFieldToHash(parameters, "Author", DataObject.GetAuthor());
            this.AddFieldToHash(parameters, "Collapsed", DataObject.GetCollapsed());
        }

        public string GetState_Author()
        {
            return DataObject.GetAuthor();
        }

        public void SetState_Author(string value)
        {
            // A null author is stored as an empty string.
            DataObject.SetAuthor(value ?? string.Empty);
        }

        public bool GetState_Collapsed()
        {
            return DataObject.GetCollapsed();
        }

        public void SetState_Collapsed(bool value)
        {
            DataObject.SetCollapsed(value);
        }
    }
}

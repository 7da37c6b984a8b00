/*
 * Surfaces a schematic note to the properties panel, adding an author and a collapsed state to
 * what the text-frame base already exposes. Each getter reads straight from the ISch_Note parent,
 * and each setter writes through CallDomainSetter before raising OnPropertyChanged for the
 * matching property.
 */
using System.ComponentModel;
using Melnotro.Edp.Classes.Utils;
using Melnotro.Designer.InteractiveProperties.Contracts.Attributes;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.DataModel;
using Rt_Schematic;

namespace Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel
{
    [SurfacedObject]
    public class SchNoteDataObject : SchTextFrameDataObject
    {

        public SchNoteDataObject()
        {
        }

        public SchNoteDataObject(ISch_Note parentObject, IDataObjectHelper DataObjectHelper)
            : base(parentObject, DataObjectHelper)
        {
        }

        /// <summary>
        /// Narrows the base parent to ISch_Note; the as cast yields null for any other type, so the
        /// wrappers below rely on the parent being a note.
        /// </summary>
        protected new ISch_Note ParentObject
        {
            get { return base.ParentObject as ISch_Note; }
        }

        public override int ObjectId
        {
            get { return (int)TObjectId.eObjectId_Sch_Note; }
        }

        #region Properties (for UI)

        [PropertyIncludedToPanels]
        public string Author { get { return this.GetAuthor();  } set { this.SetAuthor(value); } }

        [PropertyIncludedToPanels]
        public bool Collapsed { get { return this.GetCollapsed();  } set { this.SetCollapsed(value); } }

        #endregion

        #region Individual property wrappers

        // Following code wraps calls to original methods in interface object.
        // Names of wrappers:
        //    TSomeType GetName()   - wraps TSomeType TSch_Note.GetName();
        //    void SetName(TSomeType newValue)   - wraps TSch_Note.SetName(newValue).

        private string GetAuthor()
        {
            return ParentObject.GetState_Author();
        }

        private void SetAuthor(string newValue)
        {
            // Writes to the domain object first and then notifies, in the same order as
            // SetCollapsed, so listeners read the new value.
            CallDomainSetter(value => ParentObject.SetState_Author(value), newValue);
            OnPropertyChanged(nameof(Author));
        }

        private bool GetCollapsed()
        {
            return ParentObject.GetState_Collapsed();
        }

        private void SetCollapsed(bool newValue)
        {
            CallDomainSetter(value => ParentObject.SetState_Collapsed(value), newValue);
            OnPropertyChanged(nameof(Collapsed));
        }

        #endregion
    }
}

/*
 * Wraps a harness no-connect object for the property grid. It exposes symbol style, name
 * visibility, strip length and pull-off length, along with the length unit of the owning harness
 * document. Property reads call GetState_ on the parent, and writes go through CallDomainSetter
 * and then always raise OnPropertyChanged. The length unit is read from the document once and
 * cached. UpdateLengthUnit replaces or clears that cache and raises LengthUnitChanged with the
 * resolved value.
 */
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel;
using Rt_Schematic;
using System;
using Melnotro.Designer.InteractiveProperties.Contracts.DataObjects;

namespace Melnotro.Designer.InteractiveProperties.Providers.Harness.DataModel
{
    public class SchHarnessNoConnectDataObject : SchLabelDataObject, IHarnessLengthUnitProvider
    {
        #region Local Data Controls and Methods

        /// <summary>
        /// Null means the unit has not been read yet, or was cleared by UpdateLengthUnit.
        /// </summary>
        private THarnessLengthUnit? lengthUnit;
        /// <summary>
        /// On first read, the assignment expression stores the unit from GetLengthUnit and then
        /// unwraps it; later reads return the cached unit without asking the document.
        /// </summary>
        public THarnessLengthUnit LengthUnit => lengthUnit ?? (lengthUnit = GetLengthUnit()).Value;
        
        public event EventHandler<HarnessLengthUnitChangedEventArgs> LengthUnitChanged;
        
        private THarnessLengthUnit GetLengthUnit()
        {
            // Outside a harness document, this returns the enum's default value, and LengthUnit
            // caches that like any other unit.
            if (!(Document is ISch_HarnessDocument doc))
            {
                return default(THarnessLengthUnit);
            }

            return doc.GetState_LengthUnit();
        }
        
        /// <summary>
        /// With no argument, the cache is cleared, so reading LengthUnit for the event args
        /// re-reads the document unit. With a unit, that unit is stored and reported as given. For
        /// example, UpdateLengthUnit() on a harness document raises the event with
        /// doc.GetState_LengthUnit().
        /// </summary>
        public void UpdateLengthUnit(THarnessLengthUnit? unit = null)
        {
            lengthUnit = unit;
            OnLengthUnitChanged(new HarnessLengthUnitChangedEventArgs(LengthUnit));
        }
        
        protected virtual void OnLengthUnitChanged(HarnessLengthUnitChangedEventArgs args)
        {
            // The null-conditional call lets updates run with no subscribers attached.
            LengthUnitChanged?.Invoke(this, args);
        }

        #endregion

        #region 
        public SchHarnessNoConnectDataObject()
            : base()
        {
        }

        public SchHarnessNoConnectDataObject(ISch_HarnessNoConnect parentObject, IDataObjectHelper DataObjectHelper)
            : base(parentObject,DataObjectHelper)
        {
        }

        /// <summary>
        /// You can use ParentObject whenever you need object encapsulated by data object
        /// </summary>
        protected new ISch_HarnessNoConnect ParentObject => base.ParentObject as ISch_HarnessNoConnect;
        /// <summary>
        /// Unique Melnotro identifier of target object
        /// DO NOT CHANGE THIS CONSTANT VALUE!!!
        /// </summary>
        public override int ObjectId => 94;

    #endregion
        
        #region Style

        /// <summary>
        /// Method returns value of 'Style' property
        /// </summary>
        /// <returns>value of 'Style' property</returns>
        public TNoERCSymbol Style
        {
            get => GetStyle();
            set => SetStyle(value);
        }

        private TNoERCSymbol GetStyle()
        {
            // The getters in this class have no null check, so they need a wrapped no-connect
            // object.
            return ParentObject.GetState_Style();
        }

        private void SetStyle(TNoERCSymbol newValue)
        {
            // There is no equality check, so every assignment calls the domain setter and raises a
            // change, even for the same style.
            CallDomainSetter<TNoERCSymbol>(val => ParentObject.SetState_Style(val), newValue);
            OnPropertyChanged(nameof(Style));
        }
        #endregion

        #region ShowName

        /// <summary>
        /// Method returns value of 'ShowName' property
        /// </summary>
        /// <returns>value of 'ShowName' property</returns>
        public bool ShowName
        {
            get => GetShowName();
            set => SetShowName(value);
        }

        private bool GetShowName()
        {
            return ParentObject.GetState_ShowName();
        }

        private void SetShowName(bool newValue)
        {
            CallDomainSetter<bool>(val => ParentObject.SetState_ShowName(val), newValue);
            OnPropertyChanged(nameof(ShowName));
        }
        #endregion
        
        #region StripLength

        /// <summary>
        /// Method returns value of 'StripLength' property
        /// </summary>
        /// <returns>value of 'StripLength' property</returns>
        public long StripLength
        {
            get => GetStripLength();
            set => SetStripLength(value);
        }

        private long GetStripLength()
        {
            return ParentObject.GetState_StripLength();
        }

        private void SetStripLength(long newValue)
        {
            // The length is passed through as a raw long with no conversion by LengthUnit in this
            // class.
            CallDomainSetter<long>(val => ParentObject.SetState_StripLength(val), newValue);
            OnPropertyChanged(nameof(StripLength));
        }
        #endregion
        
        #region PullOffLength

        /// <summary>
        /// Method returns value of 'PullOffLength' property
        /// </summary>
        /// <returns>value of 'PullOffLength' property</returns>
        public long PullOffLength
        {
            get => GetPullOffLength();
            set => SetPullOffLength(value);
        }

        private long GetPullOffLength()
        {
            return ParentObject.GetState_PullOffLength();
        }

        private void SetPullOffLength(long newValue)
        {
            // Same unconditional write-and-notify pattern as StripLength.
            CallDomainSetter<long>(val => ParentObject.SetState_PullOffLength(val), newValue);
            OnPropertyChanged(nameof(PullOffLength));
        }
        #endregion
        
    }
}

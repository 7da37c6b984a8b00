/*
 * Adds corner radii to a rectangle's data object and gives it a fixed object id. Each radius is
 * read directly from the domain object. A write goes through CallDomainSetter with the value as a
 * separate argument and then raises OnPropertyChanged, named through nameof.
 */
using System.ComponentModel;
using Melnotro.Designer.InteractiveProperties.Contracts;

namespace Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel
{
    /// <summary>
    /// Data object for a round rectangle
    /// </summary>
    public class SchRoundRectangleDataObject : SchRectangleDataObject
    {
        #region Constructors and private helpers

        public SchRoundRectangleDataObject()
        {
        }

        public SchRoundRectangleDataObject(Rt_Schematic.ISch_RoundRectangle parentObject,
            IDataObjectHelper DataObjectHelper)
            : base(parentObject, DataObjectHelper)
        {
        }

        #endregion
        /// <summary>
        /// Hiding the base property lets the radius calls reach the ISch_RoundRectangle members,
        /// but the property is null when the parent has another type.
        /// </summary>
        protected new Rt_Schematic.ISch_RoundRectangle ParentObject
        {
            get { return base.ParentObject as Rt_Schematic.ISch_RoundRectangle; }
        }
        #region Inherited
        /// <summary>
        /// Should be changed for inherited data objects
        /// </summary>
        public override int ObjectId
        {
            // Every instance reports 10, as does any derived class that does not override ObjectId
            // again.
            get { return 10; }
        }
        #endregion
        #region Public shared domain dependent properties
        public int CornerXRadius
        {
            get => GetCornerXRadius();
            set => SetCornerXRadius(value);
        }

        public int CornerYRadius
        {
            get => GetCornerYRadius();
            set => SetCornerYRadius(value);
        }

        #endregion

        #region private iif domain dependent getters/setters

        private int GetCornerXRadius()
        {
            return ParentObject.GetState_CornerXRadius();
        }

        private void SetCornerXRadius(int newValue)
        {
            // The lambda uses the val that CallDomainSetter passes in rather than capturing
            // newValue, and unlike the size setters it makes no follow-up combined call.
            CallDomainSetter(val => {ParentObject.SetState_CornerXRadius(val); }, newValue);
            OnPropertyChanged(nameof(CornerXRadius));
        }

        private int GetCornerYRadius()
        {
            return ParentObject.GetState_CornerYRadius();
        }

        private void SetCornerYRadius(int newValue)
        {
            CallDomainSetter(val => {ParentObject.SetState_CornerYRadius(val); }, newValue);
            // Using nameof keeps the notified name in step if the property is renamed.
            OnPropertyChanged(nameof(CornerYRadius));

        }


        #endregion
    }
}

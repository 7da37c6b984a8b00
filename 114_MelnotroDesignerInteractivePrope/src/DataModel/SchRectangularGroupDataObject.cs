/*
 * Exposes the width and height of a rectangular schematic group as integer properties. Reads go
 * straight to the domain object's GetState calls. Writes run inside InvokeDomainMethod, where they
 * set one size and then call SetState_xSizeySize, and then raise OnPropertyChanged.
 */
using System.ComponentModel;
using Melnotro.Designer.InteractiveProperties.Contracts;

namespace Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel
{
    /// <summary>
    /// Data object for container of parametrized graphical object e.g. rectangle
    /// </summary>
    public abstract class SchRectangularGroupDataObject : SchParametrizedGroupDataObject
    {
        #region Public consts
        /// <summary>
        /// The setters pass these constants to OnPropertyChanged, so listeners must match on
        /// exactly these strings.
        /// </summary>
        public const string XSizePropertyName = "XSize";
        public const string YSizePropertyName = "YSize";
        #endregion

        #region Public shared domain dependent properties

        public int XSize
        {
            get => GetXSize();
            set => SetXSize(value);
        }

        public int YSize
        {
            get => GetYSize();
            set => SetYSize(value);
        }

        #endregion

        #region private iif domain dependent getters/setters

        private int GetXSize()
        {
            return ParentObject.GetState_XSize();
        }

        private void SetXSize(int newValue)
        {
            // Both domain calls share one InvokeDomainMethod call. SetState_xSizeySize runs only
            // after SetState_XSize has received the new value.
            InvokeDomainMethod(() => { ParentObject.SetState_XSize(newValue);
                ParentObject.SetState_xSizeySize();
            });
            // The notification is raised only after InvokeDomainMethod returns.
            OnPropertyChanged(XSizePropertyName);
        }

        private int GetYSize()
        {
            return ParentObject.GetState_YSize();
        }

        private void SetYSize(int newValue)
        {
            InvokeDomainMethod(() => {
                ParentObject.SetState_YSize(newValue);
                ParentObject.SetState_xSizeySize();
            });
            OnPropertyChanged(YSizePropertyName);
        }


        #endregion

        #region Constructors and private helpers

        public SchRectangularGroupDataObject()
        {
        }

        public SchRectangularGroupDataObject(Rt_Schematic.ISch_RectangularGroup parentObject,
            IDataObjectHelper DataObjectHelper)
            : base(parentObject, DataObjectHelper)
        {
        }

        /// <summary>
        /// Because of the `as` cast, this is null when the base parent is not an
        /// ISch_RectangularGroup, and then every getter and setter here throws a
        /// NullReferenceException.
        /// </summary>
        protected new Rt_Schematic.ISch_RectangularGroup ParentObject
        {
            get { return base.ParentObject as Rt_Schematic.ISch_RectangularGroup; }
        }

        #endregion
    }
}

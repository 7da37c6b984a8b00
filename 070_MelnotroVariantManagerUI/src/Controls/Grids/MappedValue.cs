using Melnotro.VariantManager.UI.Infrastructure.ViewModels;
using System.Collections;
using System.Windows.Input;

namespace Melnotro.VariantManager.UI.Controls.Grids {
    /// <summary>
    /// Holds one grid cell, addressed by its RowBinding and ColumnBinding, plus flags that tell the
    /// view how to present it.
    /// </summary>
    public class MappedValue : ViewModelBase, IMappedValue {
        #region Fields

        private object rowBinding;
        private object columnBinding;
        private object value;
        private bool isLastRowValue;
        private bool isSupportNavigation;
        /// <summary>
        /// Only meaningful together with IsSupportNavigation; the two are set separately and
        /// nothing in this class keeps them in step.
        /// </summary>
        private ICommand navigationCommand;
        /// <summary>
        /// Only assigning a new list goes through Set; adding to or removing from the current list
        /// is not seen by this class.
        /// </summary>
        private IList values;
        /// <summary>
        /// When true the value is not part of the row or column binding, so RowBinding and
        /// ColumnBinding need not identify it.
        /// </summary>
        private bool isCustomValue;
        private bool isGroupValue;

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the value of the column binding.
        /// </summary>
        /// <value>
        /// The value of the column binding.
        /// </value>
        public object ColumnBinding
        {
            get => this.columnBinding;
            set => Set(ref this.columnBinding, value);
        }

        /// <summary>
        /// Gets or sets the value of the row binding.
        /// </summary>
        /// <value>
        /// The value of the row binding.
        /// </value>
        public object RowBinding
        {
            get => this.rowBinding;
            set => Set(ref this.rowBinding, value);
        }

        /// <summary>
        /// Gets or sets whether is last row value for an specific column.
        /// </summary>
        /// <value>
        ///   <c>true</c> if is last row value; otherwise, <c>false</c>.
        /// </value>
        public bool IsLastRowValue
        {
            get => this.isLastRowValue;
            set => Set(ref this.isLastRowValue, value);
        }

        /// <summary>
        /// Gets or sets the value.
        /// </summary>
        /// <value>
        /// The value.
        /// </value>
        public object Value
        {
            get => this.value;
            set => Set(ref this.value, value);
        }

        /// <summary>
        /// Gets or sets whether the mapped value is a custom Value (not part of column or row bind).
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is custom value; otherwise, <c>false</c>.
        /// </value>
        public bool IsCustomValue
        {
            get => this.isCustomValue;
            set => Set(ref this.isCustomValue, value);
        }

        /// <summary>
        /// Gets or sets whether the mapped value is a row group element.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is row group value; otherwise, <c>false</c>.
        /// </value>
        public bool IsGroupValue
        {
            get => this.isGroupValue;
            set => Set(ref this.isGroupValue, value);
        }

        /// <summary>Gets or sets whether is support navigation.</summary>
        /// <value>Whether is support navigation.</value>
        public bool IsSupportNavigation
        {
            get => this.isSupportNavigation;
            set => Set(ref this.isSupportNavigation, value);
        }

        /// <summary>
        /// Gets or sets the navigation command.
        /// </summary>
        /// <value>
        /// The navigation command.
        /// </value>
        public ICommand NavigationCommand
        {
            get => this.navigationCommand;
            set => Set(ref this.navigationCommand, value);
        }

        /// <summary>
        /// Gets or sets the values, if the mapped value has multiple values.
        /// </summary>
        /// <value>
        /// The values.
        /// </value>
        public IList Values
        {
            get => this.values;
            set => Set(ref this.values, value);
        }

        #endregion
    }
}

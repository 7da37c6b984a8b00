using Melnotro.Controls.Wpf;
using System;
using System.Runtime.CompilerServices;

namespace Melnotro.ProjectDialogs.UI.ViewModels
{
    public class DialogViewModelBase : NotifyPropertyChangedBase
    {
        /// <summary>
        /// Sets the length (height or width) value. 
        /// Also keeps setting the value in a failsafe way, since converting a double -> double cast to int may fail!
        /// System.OverflowException was unhandled by user code Message: Value was either too large or too small for an Int32.
        /// </summary>
        /// <param name="field"> The length field to keep.</param>
        /// <param name="value">The length value that need to be set in the field (if no type conversion issue would rise).</param>
        /// <param name="defaultValue">The default value to set if the result would cause convert exception.</param>
        /// <param name="propertyName">The calling member (i.e. don't touch this)...</param>
        protected void SetLengthForHeightWidth(ref double field, double value, double defaultValue, [CallerMemberName]string propertyName = null)
        {
            // Infinity and NaN skip the range check and are stored unchanged; only finite values
            // outside the Int32 range fall back to defaultValue.
            if(!double.IsPositiveInfinity(value) && !double.IsNaN(value))
            { 
                // For example 3e9 exceeds int.MaxValue (2147483647) and is replaced by
                // defaultValue, keeping a later int conversion from throwing.
                if(value > int.MaxValue || value < int.MinValue)
                {
                    this.Set(ref field, defaultValue, propertyName);
                    return;
                }
            }

            this.Set(ref field, value, propertyName);
        }
    }
}

using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel.DataObjects;
using Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel.Wrappers.SchParameter;
using System;

#nullable enable

namespace Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel.DataObjects
{
    /// <summary>
    /// Class to wrap a SchParameter object.  Since we're using COM objects which
    /// can't easily be subclassed due to design issues with COM server/client marshaling, we
    /// have a class that provides a Wrapper for the COM object.
    /// This builder is used by various providers to handle Parameter Wrappers, such as creating a 
    /// cross reference parameter for cross-reference handling or a regular parameter for all others.
    /// This builder can be overridden to provide specialized Parameter Wrappers as needed.
    /// </summary>
    public class SchParameterWrapperBuilder : ISchParameterWrapperBuilder
    {
        /// <summary>
        /// Maps a COM parameter to its wrapper type; null input yields null so callers can pass
        /// unchecked results straight through.
        /// </summary>
        public static SchParameterWrapper? WrapSchParameter(Rt_Schematic.ISch_Parameter? parameter, IWrapperGroupEditDataObject<SchParameterWrapper> dataObject)
        {
            if (parameter == null)
            {
                return null;
            }

            // A parameter named "CrossRef", in any letter case, gets the cross-reference wrapper;
            // every other name gets the plain wrapper.
            if (string.Equals(parameter.GetState_Name(), "CrossRef", StringComparison.OrdinalIgnoreCase))
            {
                return new SchCrossReferenceWrapper(parameter, dataObject);
            }

            return new SchParameterWrapper(parameter, dataObject);
        }

        /// <summary>
        /// Virtual so a derived builder can replace the wrapper choice while callers keep using
        /// this entry point.
        /// </summary>
        public virtual SchParameterWrapper? CreateWrapper(Rt_Schematic.ISch_Parameter? parameter, IWrapperGroupEditDataObject<SchParameterWrapper> dataObject)
        {
            return WrapSchParameter(parameter, dataObject);
        }
    }
}

/*
 * Treats a cross-reference parameter as a parameter whose lock and visibility controls and
 * deletion are turned off while automatic cross references are enabled. Each property checks the
 * feature on every read, so the result follows the current setting.
 */
using System;
using Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel.Helpers;
using Rt_Schematic;

namespace Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel.Wrappers.SchParameter
{
	public class SchCrossReferenceWrapper : SchParameterWrapper
	{
		public override Boolean ShowLocked => !SchFeaturesHelper.IsAutomaticCrossReferencesEnabled();

		public override Boolean ShowVisible => !SchFeaturesHelper.IsAutomaticCrossReferencesEnabled();

		public override Boolean CanBeDeleted => !SchFeaturesHelper.IsAutomaticCrossReferencesEnabled();

		public SchCrossReferenceWrapper(Object wrappedObject, IWrapperGroupEditDataObject<SchParameterWrapper> dataObject) :
			base(wrappedObject, dataObject)
		{
		}

		public SchCrossReferenceWrapper(Object wrappedObject, Boolean isReadOnly, ISch_ParameterSet parameterSet,
			IWrapperGroupEditDataObject<SchParameterWrapper> dataObject) : base(wrappedObject, isReadOnly, parameterSet, dataObject)
		{
		}
	}
}

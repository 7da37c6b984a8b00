/*
 * Supplies shared behaviour for PCB property view models. It turns external objects into typed
 * wrappers and takes the measurement system and title from the data objects. It also hands out
 * value comparers for length properties, building the comparer map from GetPropertyList on the
 * first GetDefinedValueComparer call and reusing it afterwards. Two PCB feature names are answered
 * by PcbHelper and all others by the base class. UpdateFontName depends on
 * GetObjectsWithUnavailableFonts, which subclasses override; with the base version it changes
 * nothing.
 */
using System.Collections.Generic;
using System.Linq;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.Contracts.Common;
using Melnotro.Designer.InteractiveProperties.Contracts.FontsSubstitution;
using Melnotro.Designer.InteractiveProperties.DataModel;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.Helpers;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.Converters;
using Melnotro.Designer.InteractiveProperties.Views;

using PcbDataModel = Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views
{
    public class BasePcbViewModel: StrictlyTypedViewModel
    {
        /// <summary>
        /// Maps property name to comparer; it stays null until the first GetDefinedValueComparer
        /// call, is filled once then, and is never rebuilt.
        /// </summary>
        private Dictionary<string, IDefinedValueComparer> associatedComparerMap;

        public override BaseWrapper WrapExternalObject( object externalObject, BaseWrapperType wrapperType )
        {
            // A null object returns null before the switch, so an unlisted wrapper type yields
            // null rather than an exception; only a non-null object with an unlisted type reaches
            // the throw.
            if ( externalObject == null )
            {
                return null;
            }

            switch ( wrapperType )
            {
                case BaseWrapperType.PcbNet:
                    return new PcbNetInterfaceWrapper( externalObject );
                case BaseWrapperType.PcbNetWithLength:
                    // Both length wrappers receive the first data object as a measurement system
                    // provider; this is null when there are no data objects or when the first one
                    // does not implement IMeasurementSystemProvider.
                    return new PcbNetWithLengthInterfaceWrapper( externalObject, DataObjects?.FirstOrDefault() as IMeasurementSystemProvider );
                case BaseWrapperType.PcbDiffPairWithLength:
                    return new PcbDiffPairWithLengthInterfaceWrapper( externalObject, DataObjects?.FirstOrDefault() as IMeasurementSystemProvider );
                case BaseWrapperType.PcbLayer:
                    return GetPcbLayerWrapper( externalObject );
                case BaseWrapperType.PcbDrillPair:
                    return new PcbDrillPairInterfaceWrapper( externalObject );
                default:
                    throw new UnexpectedCaseException();
            }
        }

        /// <summary>
        /// Overridable so subclasses can return a derived layer wrapper.
        /// </summary>
        protected virtual PcbLayerWrapper GetPcbLayerWrapper( object externalObject )
        {
            return new PcbLayerWrapper( externalObject );
        }

        [ViewGeneratorIgnore]
        public override MeasurementSystem MeasurementSystem
        {
            get
            {
                // Falls back to Imperial when there are no data objects or the first is not a
                // BasePcbDataObject; only element zero is consulted, so a mixed selection takes
                // its units from the first object.
                return ( DataObjects?.FirstOrDefault() as BasePcbDataObject )?.MeasurementSystem ?? MeasurementSystem.Imperial;
            }
        }

        [ViewGeneratorIgnore]
        public override string Title
        {
            get
            {
                // Formatting with "{0}" gives an empty string rather than null when the display
                // name is null.
                return string.Format( "{0}", DataObjectTypeDisplayName );
            }
        }

        public override IDefinedValueComparer GetDefinedValueComparer( string propertyName )
        {
            IDefinedValueComparer result;
            if ( associatedComparerMap == null )
            {
                associatedComparerMap = new Dictionary<string, IDefinedValueComparer>();
                // One comparer instance, built with the measurement system current at this first
                // call, is shared by every matching property.
                var comparer = new LengthDefinedValueConverter( MeasurementSystem );
                foreach ( var property in GetPropertyList() )
                {
                    // Exact type comparison, so converters derived from LengthValueConverter are
                    // not matched; Add throws if two listed properties share a name.
                    if ( property?.Converter != null && property.Converter.GetType() == typeof( PcbDataModel.ValueConverters.LengthValueConverter ) )
                    {
                        associatedComparerMap.Add( property.Name, comparer );
                    }
                }
            }

            // A name with no entry leaves result null, meaning no special comparer for that
            // property.
            associatedComparerMap.TryGetValue( propertyName, out result );
            return result;
        }

        public override bool IsEnabledFeature( string featureName )
        {
            // Null or empty feature names count as enabled.
            if ( string.IsNullOrEmpty( featureName ) )
            {
                return true;
            }

            switch ( featureName )
            {
                case "PCB.HealthCheckMonitor":
                    {
                        return PcbHelper.IsEnabledHealthCheckMonitor();
                    }
                case "PCB.FootprintParameters":
                    {
                        return PcbHelper.IsSupportFootprintParameters();
                    }
                default:
                    return base.IsEnabledFeature( featureName );
            }
        }

        /// <summary>
        /// This method returns the list of objects which have unavailable fonts according to the parameter checkFontFor
        /// </summary>
        /// <param name="checkFontFor">enum type defined in CheckFontFor</param>
        public virtual List<ITextDataObject> GetObjectsWithUnavailableFonts( CheckFontFor checkFontFor )
        {
            // The base returns null, which UpdateFontName treats as nothing to replace.
            return null;
        }

        public void UpdateFontName()
        {
            // Does nothing unless the PCB option for saving TrueType text fonts is supported.
            if ( !PcbHelper.IsOptionPcbTextTrueTypeFontSavingSupported() )
            {
                return;
            }

            var unAvailableFontObjects = GetObjectsWithUnavailableFonts( CheckFontFor.FABRICATION_OUTPUT );
            // With the null-conditional, a null list compares as false, so null and empty lists
            // both skip fetching the substitute font.
            if ( unAvailableFontObjects?.Count > 0 )
            {
                // The substitute name is fetched once and written to every affected text object.
                var replaceFont = PcbHelper.GetSubstitudeFontName();
                foreach ( var textObject in unAvailableFontObjects )
                {
                    textObject.FontNameStr = replaceFont;
                }
            }
        }
    }
}

/*
 * Supplies component parameters to the base supply-chain view model as a name-to-value dictionary
 * whose keys compare with InvariantCultureIgnoreCase, built through ToDictionarySkipDuplicates.
 */
using System;
using System.Collections.Generic;
using Melnotro.Designer.InteractiveProperties.Common.Contracts;
using Melnotro.Designer.InteractiveProperties.Common.Views.ViewModels;
using Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel;
using InteractiveProperties.Providers.SCH.Views.Extensions;

namespace InteractiveProperties.Providers.SCH.Views.ViewModels.Collections
{
    public class SchSupplyChainViewModel : SupplyChainViewModel
    {
        readonly ISchComponentDataProvider dataProvider;
        
        /// <summary>
        /// The provider is passed to the base through "as ISupplyChainDataSource", which gives null
        /// if it does not implement that interface.
        /// </summary>
        public SchSupplyChainViewModel(ISchComponentDataProvider dataProvider)
            : base(dataProvider as ISupplyChainDataSource)
        {
            this.dataProvider = dataProvider;
        }

        protected override Dictionary<string, string> GetComponentParameters()
        {
            if (dataProvider.Parameters != null)
            {
                return dataProvider.Parameters.ToDictionarySkipDuplicates(p => p.Name, p => p.Value, StringComparer.InvariantCultureIgnoreCase);
            }
            // When there are no parameters, an empty dictionary is returned rather than null.
            return new Dictionary<string, string>(0);
        }
    }
}

using System;
using System.Collections.Generic;
using Melnotro.Designer.InteractiveProperties.Common.Contracts;
using Melnotro.Designer.InteractiveProperties.Common.Views.ViewModels;

namespace InteractiveProperties.Providers.SD.Views.ViewModels.Collections
{
    /// <summary>
    /// The supply-chain section of a system-design part: a vault revision when its GUIDs are set,
    /// else the part's parameters as a name-to-value map.
    /// </summary>
    public class SdSupplyChainViewModel : SupplyChainViewModel
    {
        private readonly ISdComponentDataProvider dataProvider;

        public SdSupplyChainViewModel(ISdComponentDataProvider dataProvider)
            : base(dataProvider as ISupplyChainDataSource)
        {
            this.dataProvider = dataProvider;
        }

        /// <summary>
        /// Names match without regard to case; on a repeated name the first parameter is kept.
        /// </summary>
        protected override Dictionary<string, string> GetComponentParameters()
        {
            var result = new Dictionary<string, string>(StringComparer.InvariantCultureIgnoreCase);
            if (dataProvider.Parameters != null)
            {
                foreach (var parameter in dataProvider.Parameters)
                {
                    if (parameter.Name != null && !result.ContainsKey(parameter.Name))
                    {
                        result.Add(parameter.Name, parameter.Value);
                    }
                }
            }
            return result;
        }
    }
}

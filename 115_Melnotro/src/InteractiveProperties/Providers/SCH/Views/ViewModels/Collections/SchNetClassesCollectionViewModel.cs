/*
 * Presents the net classes of the selected objects as a grid collection, reusing the parameter
 * collection logic of its base. The merged view holds one group-edit row for each class that every
 * source carries with the same name and value, in the order of the source with the most classes.
 * Adding goes through the base's shared add path under a fixed name. It is refused while
 * IsLocketByImportToConstraintManager is set.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.Linq;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.Providers.SCH.Contract;
using Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel;
using Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel.Services;
using INetParametersSource = Melnotro.Designer.InteractiveProperties.Providers.SCH.Views.INetParametersSource;

#endregion

namespace InteractiveProperties.Providers.SCH.Views.ViewModels.Collections;

public class SchNetClassesCollectionViewModel : SchNetParametersCollectionViewModel
{
    private readonly IAnalyticsService analyticsService;

    public SchNetClassesCollectionViewModel(INetParametersSource viewModel,
        INavigationSchService navigationSchService, IAnalyticsService analyticsService)
        : base(viewModel, navigationSchService, analyticsService)
    {
        this.analyticsService = analyticsService;
    }

    protected override SchParameterWrapperCollection GetItems()
    {
        return (SchParameterWrapperCollection)ViewModel.GetPropertyValue("NetClasses");
    }

    protected override SchParameterWrapperCollection GetMergedItems()
    {
        // The shared GroupWireParameters collection is cleared and refilled inside this block,
        // which is disposed on every exit, including the early return when there are no sources.
        using (GroupWireParameters.DeclareSuppressChangeEventsBlock())
        {
            GroupWireParameters.Clear();

            var sources = SourceViewModel.GetNetParametersSources();
            // Candidate rows come from whichever source has the most classes; a null source list
            // ends the merge with an empty collection.
            var paramWithMaxClassCount = sources?.OrderByDescending(d => d.NetClasses.Count).Select(d => d.NetClasses).First().ToList();
            if (paramWithMaxClassCount == null)
            {
                return GroupWireParameters;
            }

            foreach (var netParam in paramWithMaxClassCount)
            {
                // A class absent from any source yields null and gets no row. Example: object A
                // has classes X and Y, object B only X; only X becomes a group row, holding the X
                // wrappers from both objects.
                var classes = GetClassesByNameAndValue(netParam.Name, netParam.Value);
                if (classes == null)
                {
                    continue;
                }

                var wrapperGroupEdit = new SchParameterWrapperGroupEdit(classes, ViewModel.DataObjects, ViewModel,  analyticsService: analyticsService);
                GroupWireParameters.Add(wrapperGroupEdit);
            }
        }
        return GroupWireParameters;
    }

    protected override object AddItem()
    {
        return AddItemInternal("ClassName");
    }

    protected override bool CanAddItem(object param)
    {
        if (IsLocketByImportToConstraintManager)
            return false;

        return base.CanAddItem(param);
    }

    private IEnumerable<SchParameterWrapper> GetClassesByNameAndValue(string parameterName, string parameterValue)
    {
        if (SourceViewModel.GetNetParametersSources() == null)
        {
            return null;
        }

        var result = new List<SchParameterWrapper>();
        foreach (var netParametersSource in SourceViewModel.GetNetParametersSources())
        {
            var wireClasses = netParametersSource.NetClasses.Where(p => string.Equals(p.Name, parameterName, StringComparison.OrdinalIgnoreCase) && string.Equals(p.Value, parameterValue, StringComparison.OrdinalIgnoreCase)).ToList();
            // One source without a match discards everything gathered so far.
            if (wireClasses.Count == 0)
            {
                return null;
            }

            result.AddRange(wireClasses.OfType<SchParameterWrapper>());
        }

        return result;
    }
}

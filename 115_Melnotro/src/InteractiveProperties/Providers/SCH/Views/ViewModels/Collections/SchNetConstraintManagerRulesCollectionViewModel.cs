/*
 * Collection view model for constraint manager rules that only shows what its base supplies:
 * adding is disabled, and both add hooks return null.
 */
#region Using Directives

using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.Providers.SCH.Contract;
using Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel;
using Melnotro.Designer.InteractiveProperties.Providers.SCH.Views;

#endregion

namespace InteractiveProperties.Providers.SCH.Views.ViewModels.Collections;

public class SchNetConstraintManagerRulesCollectionViewModel :
    BaseSchWrapperGroupEditCollectionViewModel<SchParameterWrapperCollection, ISchParameter>
{
    #region Constructor

    public SchNetConstraintManagerRulesCollectionViewModel(IViewModel viewModel) : base(viewModel)
    {
    }

    #endregion

    #region Overrides

    protected override object AddItem()
    {
        return null;
    }

    protected override ISchParameter GetNewItem(object itemParam)
    {
        return null;
    }

    /// <summary>
    /// False for any parameter passed, so no addition is ever allowed.
    /// </summary>
    protected override bool CanAddItem(object param)
    {
        return false;
    }
    #endregion
}

/*
 * Base for Layer Stack Manager property objects: it reports the LayerStackManager domain and views
 * the parent passed to the base constructor as an ILayerStackManagerEntity, from which derived
 * classes read settings. A parent of any other type casts to null, so DimPreferences then yields
 * null and IsRigidFlex2 false, while DimPreferencesGeneral stays fixed to the international
 * profile.
 */
using Melnotro.Data.Dimensional;
using Melnotro.Designer.InteractiveProperties.DataModel;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.LayerStackManager.Integrations;

namespace Melnotro.Designer.InteractiveProperties.Providers.Lsm.DataModel
{
    public abstract class BaseLSMDataObject : BaseDataObject
    {
        // Предпочтения размерности, остаются на своём месте, чтобы корректно нормализовать значения с которыми идёт работа в LSM
        public DimPreferences DimPreferencesGeneral { get; } = new DimPreferences(DimProfile.International);

        protected BaseLSMDataObject() : base()
        {
        }

        protected BaseLSMDataObject(object parentObject, IDataObjectHelper dataObjectHelper) : 
            base (parentObject, dataObjectHelper)
        {
        }

        public override DataObjectDomain GetDomain()
        {
            return DataObjectDomain.LayerStackManager;
        }

        protected ILayerStackManagerEntity ParentObject => base.ParentObject as ILayerStackManagerEntity;
        public DimPreferences DimPreferences => ParentObject?.DimPreferences;

        public bool IsRigidFlex2 => ParentObject?.IsRigidFlex2 ?? false;
    }
}

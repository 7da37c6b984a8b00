// Stand-in for DevExpress.XtraEditors.Repository.RepositoryItemGridLookUpEdit: a grid cell editor that picks a value from a list.
namespace DevExpress.XtraEditors.Repository
{
    public class RepositoryItemGridLookUpEdit
    {
    }
}

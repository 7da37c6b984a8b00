// Stand-in for the program's grid column description: the field a column shows.
namespace Melnotro.Edp.Search.Common.View.ViewModels.Results.Columns.Data
{
    public class ColumnData
    {
        public ColumnData(string fieldName)
        {
            FieldName = fieldName;
        }

        public string FieldName { get; }
    }
}

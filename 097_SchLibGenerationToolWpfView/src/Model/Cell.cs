namespace SchLibGenerationTool.Model
{
    /// <summary>
    /// A selected cell of the pin grid: its visible column, its row handle and its value.
    /// </summary>
    public class Cell
    {
        public int ColumnIndex { get; set; }

        public int RowIndex { get; set; }

        public object Value { get; set; }
    }
}

/*
 * Reads and writes checkbox-style grid cells and switches every column of a grid to fill mode.
 * Both cell helpers throw when the cell's ValueType is not Boolean, and the private constructor
 * limits the class to static use.
 */
using System;
using System.Windows.Forms;

namespace PDNAnalyzer.Common
{
    internal class DataGridViewHelper
    {
        private DataGridViewHelper()
        {
        }

        public static bool IsCellChecked(DataGridViewCell cell)
        {
            if (cell.ValueType != typeof(Boolean))
                throw new Exception("the cell does not have a boolean value");

            return Convert.ToBoolean(cell.Value);
        }

        public static void SetBoolCellValue(DataGridViewCell cell, bool value)
        {
            if (cell.ValueType != typeof(Boolean))
                throw new Exception("the cell does not have a boolean value");

            cell.Value = value;
        }

        public static void BestFitColumns(DataGridView dataGridView)
        {
            foreach (DataGridViewColumn column in dataGridView.Columns)
            {
                column.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            }
        }
    }
}

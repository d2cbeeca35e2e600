/*
 * Reads a DataGridView in two ways: two overloads collect distinct string values from one column,
 * capped at a fixed count, and one finds the bounding row and column indexes of the selected
 * cells. Each call reads only the grid passed in.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace Valrovex.PelritixUILib
{
    public static class KDataGridViewHelper
    {

        /// <summary>
        /// Keeps the first occurrence of each value in row order; the cast throws on a non-string
        /// value, and null is kept once as its own entry.
        /// </summary>
        public static string[] getColunmUniqueValues(DataGridView dgv, int col)
        {
            List<string> list_colunm_unique_values = new List<string>();
            DataGridViewColumn c = dgv.Columns[col];

            string cellValue;
            int cc = 0;
            for (int i = 0; i < dgv.Rows.Count; i++)
            {
                DataGridViewRow r = dgv.Rows[i];
                cellValue = (string)r.Cells[col].Value;
                if (!list_colunm_unique_values.Contains(cellValue))
                {
                    list_colunm_unique_values.Add(cellValue);
                    // cc counts added values and the test passes once cc was 26, so the scan stops
                    // right after the 27th distinct value.
                    if (cc++ > 25) break; //pessimistic case: break in 25 iterations and deny possible duplicates
                }
            }

            return list_colunm_unique_values.ToArray();
        }

        public static string[] getColunmUniqueValues(DataGridView dgv, int col, string[] firts)
        {
            // Seed values come first and matching cells are skipped; seeds don't count toward the
            // cap, so up to seed count plus 27 values return.
            List<string> list_colunm_unique_values = new List<string>(firts);
            DataGridViewColumn c = dgv.Columns[col];

            string cellValue;
            int cc = 0;
            for (int i = 0; i < dgv.Rows.Count; i++)
            {
                DataGridViewRow r = dgv.Rows[i];
                cellValue = (string)r.Cells[col].Value;
                if (!list_colunm_unique_values.Contains(cellValue))
                {
                    list_colunm_unique_values.Add(cellValue);
                    if (cc++ > 25) break; //pessimistic case: break in 25 iterations and deny possible duplicates
                }
            }

            return list_colunm_unique_values.ToArray();
        }

        public static void getSelectedCellsFromToIndexes(DataGridView dgv, out int colFrom, out int colTo, out int rowFrom, out int rowTo)
        {
            // With nothing selected these stay as set, so From exceeds To.
            colFrom = rowFrom = 100000;
            colTo = rowTo = -1;
            int selected_cells_cnt = dgv.GetCellCount(DataGridViewElementStates.Selected);

            // For example, cells at (row 3, col 1) and (row 5, col 4) give rows 3..5 and columns
            // 1..4.
            for (int i = 0; i < selected_cells_cnt; i++) {

                DataGridViewCell sl_cell = dgv.SelectedCells[i];
                if(sl_cell.RowIndex > rowTo)
                {
                    rowTo = sl_cell.RowIndex;
                }
                if (sl_cell.RowIndex < rowFrom)
                {
                    rowFrom = sl_cell.RowIndex;
                }

                if (sl_cell.ColumnIndex > colTo)
                {
                    colTo = sl_cell.ColumnIndex;
                }
                if (sl_cell.ColumnIndex < colFrom)
                {
                    colFrom = sl_cell.ColumnIndex;
                }
            }
        }
    }
}

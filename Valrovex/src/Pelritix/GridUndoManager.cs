/*
 * Records grid cell edits and replays them in bursts: each undo or redo pops every entry recorded
 * within 200 ms of the first entry popped, writes the stored values back, and pushes the displaced
 * values onto the opposite stack. Entries name rows by the value in a dedicated index column, not
 * by position, so they still work after the grid is sorted; FindGridRowFromIndex maps that value
 * back to the current row. Recording a new edit empties the redo stack.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Valrovex.Pelritix
{
    /// <summary>
    /// One recorded cell edit: index is the row's value in the index column, col is the grid
    /// column, value is the content to restore, and dt is the time used to group entries.
    /// </summary>
    public class GridUndoElem
    {
        public int index;
        public int col;
        public object value;
        public DateTime dt;

        public GridUndoElem(int i, int c, object v)
        {
            dt = DateTime.Now;
            index = i;
            col = c;
            value = v;
        }
    }

    public class GridUndoManager
    {
        private DataGridView _dgv;
        private int _colIndex;      // colonne dans la grille avec index, car il n'y a pas de lien direct avec l'ordre des lignes (vu les tris effectués)
        private Stack<GridUndoElem> _undoList = new Stack<GridUndoElem>();
        private Stack<GridUndoElem> _redoList = new Stack<GridUndoElem>();

        public GridUndoManager(DataGridView dgv, int ColIndex)
        {
            _dgv = dgv;
            _colIndex = ColIndex;
        }

        public void Dispose()
        {
            _dgv = null;
            _undoList.Clear();
        }

        /// <summary>
        /// A new edit makes any pending redo meaningless, so the redo stack is emptied before the
        /// push.
        /// </summary>
        public void AddUndoElem(GridUndoElem gue)
        {
            if (_redoList.Count > 0)
            {
                _redoList.Clear();
            }

            _undoList.Push(gue);
        }

        /// <summary>
        /// minRow and maxRow give the range of grid rows that changed; when no row was restored
        /// they stay at int.MaxValue and int.MinValue.
        /// </summary>
        public void Undo(out int minRow, out int maxRow)
        {
            UndoRedo(_undoList, _redoList, out minRow, out maxRow);
        }

        public void Redo(out int minRow, out int maxRow)
        {
            UndoRedo(_redoList, _undoList, out minRow, out maxRow);
        }

        /// <summary>
        /// Undo and Redo both use this method with the stacks swapped. Example: entries stamped
        /// 1500, 1400 and 1100 ms are popped newest first; 1400 is 100 ms from 1500 and is
        /// restored, 1100 is 400 ms away and is pushed back, which ends the burst.
        /// </summary>
        private void UndoRedo(Stack<GridUndoElem> undo, Stack<GridUndoElem> redo, out int minRow, out int maxRow)
        {
            DateTime MinTime = DateTime.MinValue;
            TimeSpan TS;
            int countElem = 0;
            minRow = int.MaxValue;
            maxRow = int.MinValue;

            while (undo.Count > 0)
            {
                GridUndoElem gue = undo.Pop();

                if (countElem == 0)
                {
                    MinTime = gue.dt;
                }
                else
                {
                    TS = MinTime - gue.dt;
                    if (Math.Abs(TS.TotalMilliseconds) > 200)    // il faut au moins 200 millisecondes pour séparer les undos
                    {
                        undo.Push(gue);
                        break;                                  // on sort de la boucle si les dates ne sont pas proches
                    }
                }
                // An entry whose row can no longer be found is dropped instead of moving to the
                // other stack.
                int rw = FindGridRowFromIndex(gue.index);
                if (rw > -1)
                {
                    object OldVal = _dgv[gue.col, rw].Value;
                    _dgv[gue.col, rw].Value = gue.value;
                    // Putting the displaced value into the entry turns it into its own inverse, so
                    // the same object can be pushed back for the opposite action.
                    gue.value = OldVal;
                    redo.Push(gue);

                    if (rw < minRow)
                    {
                        minRow = rw;
                    }

                    if (rw > maxRow)
                    {
                        maxRow = rw;
                    }
                }
                countElem++;
            }
        }

        /// <summary>
        /// Scans the rows in order and returns the first one whose index column equals index, or -1
        /// if there is none.
        /// </summary>
        public int FindGridRowFromIndex(int index)
        {
            int rw = -1;

            for (int i = 0; i < _dgv.RowCount; i++)
            {
                if (index == (int)_dgv[_colIndex, i].Value)
                {
                    rw = i;
                    break;
                }
            }
            return rw;
        }
    }
}

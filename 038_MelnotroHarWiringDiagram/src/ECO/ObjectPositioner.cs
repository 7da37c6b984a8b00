/*
 * Hands out grid positions for objects placed on a sheet. The grid is sized from the number of ids
 * registered before the first GetNextPosition call and is computed on that call. Positions then
 * advance along a row and move to the next row when the row is full.
 */
using System;
using System.Collections.Generic;

namespace Melnotro.Har.WiringDiagram.ECO
{
    public class ObjectPositioner
    {
        #region Private Fields

        /// <summary>
        /// A set, so an id registered twice counts once toward the grid size.
        /// </summary>
        private readonly HashSet<string> objectsToPlace = new HashSet<string>();

        private readonly int documentXSize;
        private readonly int documentYSize;

        private int rowsCount;
        private int columnsCount;
        private int startX;
        private int startY;
        private int rowSize;
        private int columnSize;
        private int lastRow;
        private int lastColumn;

        #endregion Private Fields

        #region Public Constructors

        public ObjectPositioner(int documentXSize, int documentYSize)
        {
            this.documentXSize = documentXSize;
            this.documentYSize = documentYSize;
        }

        #endregion Public Constructors

        #region Public Methods

        public void RegisterObjectToPlace(string objectUniqueId)
        {
            objectsToPlace.Add(objectUniqueId);
        }

        public (int xPosition, int yPosition) GetNextPosition()
        {
            if (startX == 0 && startX == 0)
            {
                int objectsCount = objectsToPlace.Count;
                // Example: 5 ids on a 1000 by 800 sheet give 3 columns and 2 rows, cells 333 by
                // 400 and a first cell at (166, 200); then (499, 200), (832, 200), (166, 600),
                // (499, 600).
                columnsCount = Math.Max(1, (int)Math.Ceiling(Math.Sqrt(objectsCount)));
                rowsCount = Math.Max(1, (int)Math.Ceiling((double)objectsCount / columnsCount));

                // The divisor of at least 2 keeps a one-cell grid from spanning the sheet; with
                // one column the step is half the width and the start is the centre.
                columnSize = documentXSize / Math.Max(2, columnsCount);
                rowSize = documentYSize / Math.Max(2, rowsCount);

                startX = documentXSize / (2 * columnsCount);
                startY = documentYSize / (2 * rowsCount);
            }

            int xPosition = startX + columnSize * lastColumn;
            int yPosition = startY + rowSize * lastRow;

            // Calls beyond the registered count continue onto rows past those the grid was sized
            // for.
            lastColumn++;
            if (lastColumn >= columnsCount)
            {
                lastColumn = 0;
                lastRow++;
            }

            return (xPosition, yPosition);
        }

        #endregion Public Methods
    }
}

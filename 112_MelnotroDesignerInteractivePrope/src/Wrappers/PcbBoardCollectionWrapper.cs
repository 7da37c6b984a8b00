/*
 * Implements the native board collection interface over an in-memory list, so a set of boards can
 * be passed to code that expects that interface.
 */
using System.ComponentModel;
using System.Collections;
using System.Collections.Generic;




namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.Wrappers
{
    /// <summary>
    /// Wrapper class around an <see cref="IPCB_BoardCollection"/>
    /// interface object, which represent an collection of <see cref="IPCB_Board"/> interface objects.
    /// </summary>
    public class PcbBoardCollectionWrapper : RT_PCB.IPCB_BoardCollection
    {
        private readonly List<RT_PCB.IPCB_Board> boards = new List<RT_PCB.IPCB_Board>();

        public PcbBoardCollectionWrapper()
        { }

        public PcbBoardCollectionWrapper(IEnumerable<RT_PCB.IPCB_Board> boards)
        {
            // A null sequence throws here; duplicate boards are kept as given.
            this.boards.AddRange(boards);
        }

        public int GetCount()
        {
            return boards.Count;
        }

        public RT_PCB.IPCB_Board GetBoard(int argIndex)
        {
            // An index outside 0 to GetCount() - 1 throws ArgumentOutOfRangeException from the
            // list.
            return boards[argIndex];
        }

        public void AddBoard(RT_PCB.IPCB_Board argBoard)
        {
            boards.Add(argBoard);
        }

        public void RemoveBoard(RT_PCB.IPCB_Board argBoard)
        {
            // Removes only the first matching entry and does nothing when the board is absent.
            boards.Remove(argBoard);
        }

        public void Clear()
        {
            boards.Clear();
        }
    }
}

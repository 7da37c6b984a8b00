// Stand-in for the analyzer engine's calculations (PDNAnalyzer.Calculations): a DC nodal analysis. Nodes are nets,
// ground (index -1) is 0 V; branches are conductances and current sources; Solve gives the node voltages.
using System;

namespace PDNAnalyzer.Calculations
{
    public class NodalAnalysis
    {
        /// <summary>A conductance every node has to ground, so a node nothing drives stays at 0 V.</summary>
        private const double Leakage = 1e-9;

        private readonly double[,] conductances;
        private readonly double[] currents;

        public NodalAnalysis(int nodeCount)
        {
            conductances = new double[nodeCount, nodeCount];
            currents = new double[nodeCount];
            for (int i = 0; i < nodeCount; i++)
            {
                conductances[i, i] = Leakage;
            }
        }

        public void AddConductance(int a, int b, double conductance)
        {
            Stamp(a, a, conductance);
            Stamp(b, b, conductance);
            Stamp(a, b, -conductance);
            Stamp(b, a, -conductance);
        }

        /// <summary>A current driven from node a, through the branch, into node b.</summary>
        public void AddCurrent(int a, int b, double current)
        {
            if (a >= 0)
            {
                currents[a] -= current;
            }
            if (b >= 0)
            {
                currents[b] += current;
            }
        }

        /// <summary>Gaussian elimination with partial pivoting.</summary>
        public double[] Solve()
        {
            int n = currents.Length;
            var g = (double[,])conductances.Clone();
            var v = (double[])currents.Clone();
            for (int col = 0; col < n; col++)
            {
                int pivot = col;
                for (int row = col + 1; row < n; row++)
                {
                    if (Math.Abs(g[row, col]) > Math.Abs(g[pivot, col]))
                    {
                        pivot = row;
                    }
                }
                for (int k = 0; k < n; k++)
                {
                    double swap = g[col, k];
                    g[col, k] = g[pivot, k];
                    g[pivot, k] = swap;
                }
                double swapped = v[col];
                v[col] = v[pivot];
                v[pivot] = swapped;
                for (int row = col + 1; row < n; row++)
                {
                    double factor = g[row, col] / g[col, col];
                    for (int k = col; k < n; k++)
                    {
                        g[row, k] -= factor * g[col, k];
                    }
                    v[row] -= factor * v[col];
                }
            }
            var voltages = new double[n];
            for (int row = n - 1; row >= 0; row--)
            {
                double sum = v[row];
                for (int k = row + 1; k < n; k++)
                {
                    sum -= g[row, k] * voltages[k];
                }
                voltages[row] = sum / g[row, row];
            }
            return voltages;
        }

        private void Stamp(int row, int col, double value)
        {
            if (row >= 0 && col >= 0)
            {
                conductances[row, col] += value;
            }
        }
    }
}

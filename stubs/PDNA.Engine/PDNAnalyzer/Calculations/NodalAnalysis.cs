// Stand-in for the analyzer engine's calculations (PDNAnalyzer.Calculations): a DC nodal analysis. Nodes are nets,
// ground (index -1) is 0 V; branches are conductances and current sources; Solve gives the node voltages.
using MathNet.Numerics.LinearAlgebra;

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

        /// <summary>The node voltages, by the served linear algebra package's solve.</summary>
        public double[] Solve()
        {
            return currents.Length == 0 ? currents : Matrix<double>.Build.DenseOfArray(conductances).Solve(Vector<double>.Build.DenseOfArray(currents)).ToArray();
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

namespace PDNAnalyzer.Common
{
    /// <summary>
    /// Union-find over indexes 0..indexCount-1; every index starts as its own root, and indexes
    /// outside that range throw.
    /// </summary>
    internal class ConnectionFinder
    {
        private int[] ids;
        /// <summary>
        /// Use this to stop the internal tree structure from being unbalanced. This will be less significant for very large pour area contains a lot of subdivided component.
        /// </summary>
        private int[] weight;

        public ConnectionFinder(int indexCount)
        {
            // initialize ids array member
            ids = new int[indexCount];
            for (int i = 0; i < indexCount; i++)
            {
                ids[i] = i;
            }
            // initialize weight array member
            weight = new int[indexCount];
            for (int i = 0; i < indexCount; i++)
                weight[i] = 1;
        }

        // 2-level path compression: each node on the path is pointed at its grandparent.

        private int Root(int p)
        {
            while (p != ids[p])
            {
                // Pointing each node at its grandparent halves the path on every walk, so later
                // lookups get shorter.
                ids[p] = ids[ids[p]];
                p = ids[p];
            }
            return p;
        }

        public void MakeUnion(int p, int q)
        {
            int proot = Root(p);
            int qroot = Root(q);
            if (proot == qroot) 
                return;
            // Weighted quick union: attach the smaller tree under the larger one.
            if (weight[proot] < weight[qroot])
            {
                ids[proot] = qroot;
                weight[qroot] += weight[proot];
            }
            else
            {
                ids[qroot] = proot;
                weight[proot] += weight[qroot];
            }
        }

        /// <summary>
        /// Symmetric and reflexive; it also compresses the paths of both nodes as a side effect.
        /// </summary>
        public bool Connected(int p, int q)
        {
            return Root(p) == Root(q);
        }
    }
}

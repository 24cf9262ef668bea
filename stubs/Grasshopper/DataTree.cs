// Stand-in for Grasshopper: a tree of branches, each a list of items under a path.
using System.Collections.Generic;
using System.Linq;
using Grasshopper.Kernel.Data;

namespace Grasshopper
{
    public class DataTree<T>
    {
        private readonly SortedDictionary<GH_Path, List<T>> branches = new SortedDictionary<GH_Path, List<T>>();

        /// <summary>
        /// The paths in ascending order.
        /// </summary>
        public List<GH_Path> Paths
        {
            get { return branches.Keys.ToList(); }
        }

        public void Add(T data, GH_Path path)
        {
            AddRange(new List<T> { data }, path);
        }

        public void AddRange(IEnumerable<T> data, GH_Path path)
        {
            if (!branches.ContainsKey(path))
            {
                branches.Add(path, new List<T>());
            }
            branches[path].AddRange(data);
        }

        public List<T> Branch(GH_Path path)
        {
            return branches[path];
        }

        /// <summary>
        /// All items, branch after branch in path order.
        /// </summary>
        public List<T> AllData()
        {
            return branches.Values.SelectMany(branch => branch).ToList();
        }
    }
}

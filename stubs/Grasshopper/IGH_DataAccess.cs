// Stand-in for Grasshopper: how SolveInstance reads its inputs and sets its outputs.
using System.Collections.Generic;

namespace Grasshopper.Kernel
{
    public interface IGH_DataAccess
    {
        /// <summary>
        /// Returns false and leaves destination as it was when the input has no data.
        /// </summary>
        bool GetData<T>(int index, ref T destination);

        /// <summary>
        /// Returns false and leaves list as it was when the input has no data.
        /// </summary>
        bool GetDataList<T>(int index, List<T> list);

        void SetDataList<T>(int index, IEnumerable<T> data);
        void SetDataTree<T>(int index, DataTree<T> tree);
    }
}

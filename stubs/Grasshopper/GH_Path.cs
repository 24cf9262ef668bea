// Stand-in for Grasshopper: the path {index} of a branch in a DataTree.
using System;

namespace Grasshopper.Kernel.Data
{
    public class GH_Path : IComparable<GH_Path>
    {
        /// <summary>
        /// One index only; a Grasshopper GH_Path holds several, as in {0;1}.
        /// </summary>
        private readonly int index;

        public GH_Path(int _index)
        {
            index = _index;
        }

        public int CompareTo(GH_Path other)
        {
            return index.CompareTo(other.index);
        }

        public override bool Equals(object obj)
        {
            return obj is GH_Path other && other.index == index;
        }

        public override int GetHashCode()
        {
            return index;
        }

        public override string ToString()
        {
            return "{" + index + "}";
        }
    }
}

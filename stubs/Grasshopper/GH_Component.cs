// Stand-in for Grasshopper, the host program that loads these plug-ins (no registry serves it).
// Only what the plug-ins and the example call: a component registers its inputs and outputs, and
// the host solves it with one value per input.
using System;
using System.Collections.Generic;
using System.Drawing;

namespace Grasshopper.Kernel
{
    public enum GH_ParamAccess
    {
        item,
        list,
        tree
    }

    /// <summary>
    /// A registered input or output, as the host shows it.
    /// </summary>
    public class GH_Param
    {
        public string Name;
        public string NickName;
        public GH_ParamAccess Access;
        public bool Optional;

        public GH_Param(string name, string nickname, GH_ParamAccess access)
        {
            Name = name;
            NickName = nickname;
            Access = access;
        }
    }

    public abstract class GH_Component
    {
        public string Name;
        public string NickName;
        public string Description;
        public string Category;
        public string SubCategory;
        public List<GH_Param> Inputs = new List<GH_Param>();
        public List<GH_Param> Outputs = new List<GH_Param>();
        public List<string> Warnings = new List<string>();

        protected GH_Component(string name, string nickname, string description, string category, string subCategory)
        {
            Name = name;
            NickName = nickname;
            Description = description;
            Category = category;
            SubCategory = subCategory;
            RegisterInputParams(new GH_InputParamManager(Inputs));
            RegisterOutputParams(new GH_OutputParamManager(Outputs));
        }

        public abstract Guid ComponentGuid { get; }

        protected virtual Bitmap Icon
        {
            get { return null; }
        }

        protected abstract void RegisterInputParams(GH_InputParamManager pManager);
        protected abstract void RegisterOutputParams(GH_OutputParamManager pManager);
        protected abstract void SolveInstance(IGH_DataAccess DA);

        /// <summary>
        /// Solves the component with one value per input in registered order: an item, a list for
        /// list access, or null for no data. Returns what SolveInstance set, per output index. A
        /// required input with no data stops the solve with a warning, as in Grasshopper.
        /// </summary>
        public object[] Solve(params object[] inputs)
        {
            Warnings.Clear();
            object[] outputs = new object[Outputs.Count];
            for (int i = 0; i < Inputs.Count; i++)
            {
                if (!Inputs[i].Optional && !DataAccess.HasData(inputs, i))
                {
                    Warnings.Add("Input parameter " + Inputs[i].Name + " failed to collect data");
                    return outputs;
                }
            }
            SolveInstance(new DataAccess(inputs, outputs));
            return outputs;
        }

        public class GH_InputParamManager
        {
            private readonly List<GH_Param> inputs;

            internal GH_InputParamManager(List<GH_Param> _inputs)
            {
                inputs = _inputs;
            }

            public GH_Param this[int index]
            {
                get { return inputs[index]; }
            }

            /// <summary>
            /// The description is ignored and nothing is returned, whereas Grasshopper's parameter
            /// managers return the index of the new parameter.
            /// </summary>
            public void AddLineParameter(string name, string nickname, string description, GH_ParamAccess access)
            {
                inputs.Add(new GH_Param(name, nickname, access));
            }

            public void AddPointParameter(string name, string nickname, string description, GH_ParamAccess access)
            {
                inputs.Add(new GH_Param(name, nickname, access));
            }

            public void AddVectorParameter(string name, string nickname, string description, GH_ParamAccess access)
            {
                inputs.Add(new GH_Param(name, nickname, access));
            }

            public void AddNumberParameter(string name, string nickname, string description, GH_ParamAccess access)
            {
                inputs.Add(new GH_Param(name, nickname, access));
            }
        }

        public class GH_OutputParamManager
        {
            private readonly List<GH_Param> outputs;

            internal GH_OutputParamManager(List<GH_Param> _outputs)
            {
                outputs = _outputs;
            }

            public void AddGenericParameter(string name, string nickname, string description, GH_ParamAccess access)
            {
                outputs.Add(new GH_Param(name, nickname, access));
            }
        }

        private class DataAccess : IGH_DataAccess
        {
            private readonly object[] inputs;
            private readonly object[] outputs;

            public DataAccess(object[] _inputs, object[] _outputs)
            {
                inputs = _inputs;
                outputs = _outputs;
            }

            public static bool HasData(object[] inputs, int index)
            {
                return index < inputs.Length && inputs[index] != null;
            }

            public bool GetData<T>(int index, ref T destination)
            {
                if (!HasData(inputs, index))
                {
                    return false;
                }
                // A direct cast that throws on a mismatched type, whereas Grasshopper converts
                // between compatible types and returns false when it cannot.
                destination = (T)inputs[index];
                return true;
            }

            public bool GetDataList<T>(int index, List<T> list)
            {
                if (!HasData(inputs, index))
                {
                    return false;
                }
                list.AddRange((IEnumerable<T>)inputs[index]);
                return true;
            }

            public void SetDataList<T>(int index, IEnumerable<T> data)
            {
                outputs[index] = new List<T>(data);
            }

            public void SetDataTree<T>(int index, DataTree<T> tree)
            {
                outputs[index] = tree;
            }
        }
    }
}

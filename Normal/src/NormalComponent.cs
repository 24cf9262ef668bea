/*
 * Grasshopper component that turns a list of lines into per-node normal vectors. SolveInstance
 * reads the lines and the optional number and hands the lines to a fresh NormalMethods instance,
 * which merges their endpoints into shared nodes. It then calls one of two normal generators,
 * depending on whether the number is zero. Both output trees use one branch path per node index,
 * so node positions and normals line up branch by branch.
 */
using System;
using System.Collections.Generic;
using System.Drawing;

using Rhino;
using Rhino.Geometry;

using Grasshopper;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Data;


namespace Normal
{
    public class NormalComponent : GH_Component
    {
        public NormalComponent()
          : base("Normal", "Normal",
              "Generates normal vectors at nodes for a mesh.",
              "Gridshell", "Normal")
        {
        }

        // Inputs
        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)

        {
            pManager.AddLineParameter("Lines", "Lines", "Grid pattern as lines or curves.", GH_ParamAccess.list);
            pManager.AddNumberParameter("Optional number", "Num", "Optional number moves a point at the middle downwards, and uses it to create Node-normal vectors instead of the default method.", GH_ParamAccess.item);
            pManager[1].Optional = true;
        }

        // Outputs
        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)

        {
            pManager.AddGenericParameter("Nodes", "Nodes", "Nodes and indexes as tree.", GH_ParamAccess.tree);
            pManager.AddGenericParameter("n-vectors", "n", "n-vectors and node-indexes as tree.", GH_ParamAccess.tree);
        }

        // Method
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            List<Line> inputLines = new List<Line>();
            DA.GetDataList(0, inputLines);
            double inputNumber = 0;
            // An unconnected optional input leaves inputNumber at its initial 0, so an explicit 0
            // and no input both select Normaller below.
            DA.GetData(1, ref inputNumber);

            // NormalMethods only appends to its lists and trees, so a new instance per solve keeps
            // results from piling up across recomputes. inputNumber must be set before
            // PointNormaller runs.
            NormalMethods NC = new NormalMethods();
            NC.inputNumber = inputNumber;
            NC.ElementNodeSystem(inputLines);

            if (inputNumber == 0)
            {
                NC.Normaller();
            }
            else
            {
                NC.PointNormaller();
            }
            
            DA.SetDataTree(0, NC.nNodes);
            DA.SetDataTree(1, NC.nTree);

        }

        protected override System.Drawing.Bitmap Icon
        {
            get
            {
                return null;
            }
        }

        /// <summary>
        /// Grasshopper uses this GUID to identify the component type in saved definitions, so
        /// changing it stops existing files from finding the component.
        /// </summary>
        public override Guid ComponentGuid
        {
            get { return new Guid("1c8e31c7-2bb0-4095-babe-de99cd3652c8"); }
        }

    }


}

/*
 * Grasshopper component that reads grid lines, node points, per-node normals and a tolerance, then
 * hands them to one AnglerMethods instance and outputs nine data trees. The calls on that instance
 * must run in the order shown. NodeElementSystem fills the positions and nodes that
 * setNormalVectors matches against. Angler needs the normals and stores the U, V and W lists that
 * SimiliarNodes then compares.
 */
using System;
using System.Collections.Generic;

using Grasshopper.Kernel;
using Rhino.Geometry;
using Grasshopper;
using Grasshopper.Kernel.Data;
using Rhino.Geometry.Collections;

// In order to load the result of this wizard, you will also need to
// add the output bin/ folder of this project to the list of loaded
// folder in Grasshopper.
// You can use the _GrasshopperDeveloperSettings Rhino command for that.

namespace Angler
{
    public class AnglerComponent : GH_Component
    {
        public AnglerComponent() : base("Angler", "Angler", "Angle calculator", "Gridshell", "Angle")
        {
        }

        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            pManager.AddLineParameter("Lines", "Lines", "Grid pattern as lines or curves.", GH_ParamAccess.list);
            pManager.AddPointParameter("Nodes", "Nodes", "All nodes and supports of the grid as points.", GH_ParamAccess.list);
            // A node gets nInputVectors[ii] when its line endpoint exactly equals Nodes[ii], so
            // both lists must share order and length. Nodes with no exact match keep the zero
            // vector.
            pManager.AddVectorParameter("Normal vectors", "n", "Normal vectors. The list must correspond to the list of nodes.", GH_ParamAccess.list);
            // Two angles match when they differ by at most half this value; for example, with
            // tolerance 2, a value of 90 accepts anything from 89 to 91.
            pManager.AddNumberParameter("Tolerance", "T", "Number deciding the tolerance for similiar nodes in degrees, +/- 1/2 of the number imput.", GH_ParamAccess.item);
        }

        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter("Nodes", "Nodes", "All nodes and supports as a tree.", GH_ParamAccess.tree);
            pManager.AddGenericParameter("n-vectors", "n", "Normal vector generated for each of the Nodes as a tree.", GH_ParamAccess.tree);
            // Only nodes with more than three connected lines get angle values; other nodes still
            // appear in the Nodes and n trees.
            pManager.AddGenericParameter("Mesh-angle", "w", "Mesh angles around each node. Branch index corresponds to Node index.", GH_ParamAccess.tree);
            pManager.AddGenericParameter("U-angle", "U", "U angles around each node. Branch index corresponds to Node index.", GH_ParamAccess.tree);
            pManager.AddGenericParameter("V-angle", "V", "V angles around each node. Branch index corresponds to Node index.", GH_ParamAccess.tree);
            pManager.AddGenericParameter("W-angle", "W", "Tortional angle around a each node. Branch index corresponds to Node index.", GH_ParamAccess.tree);
            // Branches are numbered from 1, one per group of two or more matching nodes.
            pManager.AddGenericParameter("Similiar nodes", "Sim Nodes", "Identical nodes within the tolerance as a tree.", GH_ParamAccess.tree);
            pManager.AddGenericParameter("Lines", "Lines", "Output lines as a tree.", GH_ParamAccess.tree);
            // A vertical line has no XY projection and is reported as 90 degrees.
            pManager.AddGenericParameter("Incline angle", "GI", "Incline angle relative to global xy-plane for each line.", GH_ParamAccess.tree);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            //Sets variables
            //Inut
            List<Line> inputLines = new List<Line> { };
            DA.GetDataList(0, inputLines);
            List<Point3d> _inputNodes = new List<Point3d> {  };
            DA.GetDataList(1, _inputNodes);
            List<Vector3d> _nInputVectors = new List<Vector3d> { };
            DA.GetDataList(2, _nInputVectors);
            double tolerance = 0;
            // If no value is read, tolerance stays 0, so only exactly equal angles count as
            // similar.
            DA.GetData(3, ref tolerance);

            //Runs and recives output
            AnglerMethods angler = new AnglerMethods();
            angler.nInputVectors = _nInputVectors;
            angler.inputNodes = _inputNodes;
            // Endpoints are merged into shared nodes only when their coordinates are exactly
            // equal.
            angler.NodeElementSystem(inputLines);
            angler.setNormalVectors();
            angler.Incline(inputLines);
            angler.Angler();
            angler.SimiliarNodes(tolerance);

            //Output
            DA.SetDataTree(0, angler.nodeTree);
            DA.SetDataTree(1, angler.nTree);
            DA.SetDataTree(2, angler.meshAngleTree);
            DA.SetDataTree(3, angler.UTree);
            DA.SetDataTree(4, angler.VTree);
            DA.SetDataTree(5, angler.WTree);
            DA.SetDataTree(6, angler.similiarNodesTree);
            DA.SetDataTree(7, angler.lineTree);
            DA.SetDataTree(8, angler.inclineTree);
        }

        protected override System.Drawing.Bitmap Icon
        {
            get
            {
                return null;
            }
        }
      
        public override Guid ComponentGuid
        {
            // Grasshopper identifies the component by this fixed Guid, so it must stay constant
            // for saved definitions to load it.
            get { return new Guid("53db6475-f479-4f42-93bb-ef1a6e223cc9"); }
        }
    }
}

using System;
using System.Collections.Generic;
using System.Linq;

using Grasshopper.Kernel;
using Rhino.Geometry;

namespace DynamicRelaxation
{
    /// <summary>
    /// Grasshopper component that hangs a line grid under gravity by explicit dynamic relaxation
    /// and outputs the relaxed lines, the node positions and the kinetic energy of every iteration.
    /// </summary>
    public class DynamicRelaxationComponent : GH_Component
    {
        /// <summary>
        /// Initializes a new instance of the DynamicRelaxationComponent class.
        /// </summary>
        public DynamicRelaxationComponent()
          : base("DynamicRelaxation", "DR",
              "Custom form finding component",
              "Gridshell", "Formfinding")
        {
        }

        /// <summary>
        /// Registers all the input parameters for this component.
        /// </summary>
        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            // Lines are the only geometry source. Endpoints must coincide exactly to share a node,
            // so nearly touching ends stay as separate nodes.
            pManager.AddLineParameter("Lines", "Lines", "Grid pattern as lines or curves.", GH_ParamAccess.list);
            // A support only takes effect if it equals a line endpoint exactly. Points that match
            // no endpoint are ignored.
            pManager.AddPointParameter("Support points", "Supports", "List of points to remain fixed.", GH_ParamAccess.list);
            pManager.AddNumberParameter("Damping factor", "Damping", "Number value representing viscous damping factor. Must be determined by trial and error.", GH_ParamAccess.item);
            pManager.AddNumberParameter("Stiffness", "K", "Number value representing spring-stiffness. Need to be much larger than the mass.", GH_ParamAccess.item);
            pManager.AddNumberParameter("Mass", "m", "Number value representing lumped mass in nodes.", GH_ParamAccess.item);
            pManager.AddNumberParameter("Threshold", "T", "Stops the algorithm when energy is equal this value (number is multiplied with 1e-5).", GH_ParamAccess.item);

        }

        /// <summary>
        /// Registers all the output parameters for this component.
        /// </summary>
        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter("Relaxed lines", "Lines", "Relaxed lines.", GH_ParamAccess.list);
            pManager.AddGenericParameter("Nodes", "Nodes", "All nodes as points.", GH_ParamAccess.list);
            pManager.AddGenericParameter("Energy list", "Ek. List", "List of kinetic energy for all itertions. Can be plotted to see if the algorithm converged satisfactory.", GH_ParamAccess.list);
           
        }

        /// <summary>
        /// This is the method that actually does the work.
        /// </summary>
        /// <param name="DA">The DA object is used to retrieve from inputs and store in outputs.</param>
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            List<Line> lines = new List<Line>();
            DA.GetDataList(0, lines);

            List<Point3d> supports = new List<Point3d>();
            DA.GetDataList(1, supports);
        
            double damping = 0;
            DA.GetData(2, ref damping);

            double stiffness = 0;
            DA.GetData(3, ref stiffness);

            double mass = 0;
            DA.GetData(4, ref mass);

            double threshold = 0;
            DA.GetData(5, ref threshold);



             // Calculate coefficients used for relaxation
            double A = (1 - (damping / 2)) / (1 + (damping / 2));
            double B = (1 + A) / 2;

            // The user enters the threshold in units of 1e-5, so an input of 5 stops the loop at
            // Ek < 5e-5.
            double thresholdFactor = threshold * 0.00001; 


            // Create class for Dynamic Relaxation

            DynamicRelaxationMethods DR = new DynamicRelaxationMethods();
            DR.A = A;
            DR.B = B;
            DR.mass = mass;
            DR.stiffness = stiffness;
            
            // Must run after mass and stiffness are set, because each node and element copies
            // these values when it is created.
            DR.NodeElementSystem(lines, supports); // Create Node-Element connectivity

            // Dynamic Relaxation Loop

            bool loop = false;
            int count = 0;

            while (loop == false)
            {
                // A fixed time step, kept under the stability limit of the explicit update, which
                // falls as the stiffness grows against the mass.
                DR.dt = 0.5 * Math.Sqrt(mass / stiffness);
                DR.ResidualForces(DR.currentPositions);
                DR.DynamicRelaxation();


                // Waiting until count > 10 ensures listEk[count - 1] exists. After iteration
                // count, listEk holds count + 1 entries.
                if (count > 10 ) // Only used to stop the loop when it reaches parameters. 
                {
                    if (DR.listEk[count - 1] > DR.listEk[count] | count >= 1500)  // Only stop while the energy is decreasing, or at the cap
                    {
                        // The threshold ends the loop only on an iteration where Ek dropped; the
                        // 1500-iteration cap ends it whatever Ek does.
                        if ( DR.Ek < thresholdFactor | count >= 1500) // Main break
                        {
                            loop = true;
                        }
                    }
                }
                count = count + 1;
            }

            // Output

            List<Line> relaxedLines = new List<Line>(); // Output relaxed lines

            foreach (Element element in DR.elements)
            {
                // Node indices equal position indices, because GenerateNode adds to both lists
                // together.
                Vector3d s = DR.currentPositions[element.start.index];
                Vector3d e = DR.currentPositions[element.end.index];

                Point3d from = new Point3d(s.X, s.Y, s.Z);
                Point3d to = new Point3d(e.X, e.Y, e.Z);

                Line newLine = new Line(from, to);
                relaxedLines.Add(newLine);
            }          

            DA.SetDataList(0, relaxedLines);
            // Vector3d values are output as they are, not converted to Point3d.
            DA.SetDataList(1, DR.currentPositions);
            DA.SetDataList(2, DR.listEk);
        }

        /// <summary>
        /// Provides an Icon for every component that will be visible in the User Interface.
        /// Icons need to be 24x24 pixels.
        /// </summary>
        protected override System.Drawing.Bitmap Icon
        {
            get
            {
                return null;
            }
        }

        /// <summary>
        /// Each component must have a unique Guid to identify it. 
        /// It is vital this Guid doesn't change otherwise old ghx files 
        /// that use the old ID will partially fail during loading.
        /// </summary>
        public override Guid ComponentGuid
        {
            get { return new Guid("42565f4f-7465-4760-b2d3-2d6076c64cc6"); }
        }
    }
}

/*
 * Loads the DynamicRelaxation, Normal and Angler assemblies by reflection, creates every concrete
 * plug-in description and component in them, and prints each component's registered inputs and
 * outputs. Components are kept by their Name, so the lookups below depend on those names and not
 * on the file names. A flat grid is then relaxed, the relaxed lines go to Normal, and Normal's
 * node and normal trees go on to Angler, so each solve needs the outputs of the one before.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Grasshopper;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Data;
using Rhino.Geometry;

namespace Example
{
    /// <summary>
    /// Does the host's part: loads the three plug-ins as Grasshopper does, then solves one small
    /// definition DynamicRelaxation -> Normal -> Angler and prints the outputs.
    /// </summary>
    public class Program
    {
        public static void Main()
        {
            // Load
            Dictionary<string, GH_Component> components = new Dictionary<string, GH_Component>();
            foreach (string plugin in new[] { "DynamicRelaxation", "Normal", "Angler" })
            {
                // LoadFrom throws if a DLL is not in the application's base directory.
                Assembly assembly = Assembly.LoadFrom(Path.Combine(AppContext.BaseDirectory, plugin + ".dll"));
                // Abstract types, interfaces among them, are dropped because
                // Activator.CreateInstance cannot instantiate them; any type left needs a public
                // parameterless constructor or CreateInstance throws.
                List<Type> types = assembly.GetTypes().Where(t => !t.IsAbstract).ToList();
                foreach (Type type in types.Where(t => typeof(GH_AssemblyInfo).IsAssignableFrom(t)))
                {
                    GH_AssemblyInfo info = (GH_AssemblyInfo)Activator.CreateInstance(type);
                    Console.WriteLine("Plug-in " + info.Name + " " + info.Id);
                }
                foreach (Type type in types.Where(t => typeof(GH_Component).IsAssignableFrom(t)))
                {
                    GH_Component component = (GH_Component)Activator.CreateInstance(type);
                    // Dictionary.Add throws if two components in any of the three assemblies share
                    // a Name.
                    components.Add(component.Name, component);
                    Console.WriteLine("  " + component.Category + "/" + component.SubCategory + ": " + component.Name + " (" + component.NickName + ")");
                    Console.WriteLine("    in:  " + string.Join(", ", component.Inputs.Select(Describe)));
                    Console.WriteLine("    out: " + string.Join(", ", component.Outputs.Select(Describe)));
                }
            }

            // A flat 4x4 grid of 1 m lines; the boundary line ends are the supports.
            List<Line> grid = new List<Line>();
            List<Point3d> supports = new List<Point3d>();
            // With i and j from 0 to 4 the loops visit 25 nodes and add 20 lines along X and 20
            // along Y; the 16 border nodes become supports and the 9 interior ones stay free.
            for (int i = 0; i <= 4; i++)
            {
                for (int j = 0; j <= 4; j++)
                {
                    if (i < 4) grid.Add(new Line(new Point3d(i, j, 0), new Point3d(i + 1, j, 0)));
                    if (j < 4) grid.Add(new Line(new Point3d(i, j, 0), new Point3d(i, j + 1, 0)));
                    if (i == 0 || i == 4 || j == 0 || j == 4) supports.Add(new Point3d(i, j, 0));
                }
            }

            // DynamicRelaxation: Lines, Supports, Damping, K, m, T
            object[] relaxed = components["DynamicRelaxation"].Solve(grid, supports, 0.1, 1000.0, 1.0, 5.0);
            // Output 0 holds the relaxed lines and output 2 one energy value per iteration, so its
            // count is the iteration count printed.
            List<Line> lines = (List<Line>)relaxed[0];
            List<double> energy = (List<double>)relaxed[2];
            Console.WriteLine();
            Console.WriteLine("DynamicRelaxation: " + energy.Count + " iterations, last energy " + energy.Last());

            // Normal: Lines, Num left unset
            object[] normal = components["Normal"].Solve(lines, null);
            // Solve treats null as no data, which leaves Num unset; output 0 is a tree of node
            // positions and output 1 a tree of normals, read under the same paths.
            DataTree<Vector3d> nodeTree = (DataTree<Vector3d>)normal[0];
            DataTree<Vector3d> nTree = (DataTree<Vector3d>)normal[1];
            foreach (GH_Path path in nodeTree.Paths)
            {
                Console.WriteLine("Node " + path + " " + nodeTree.Branch(path)[0].ToString("0.000", null) + "  n " + nTree.Branch(path)[0].ToString("0.000", null));
            }

            // Angler: the trees flattened in path order, the nodes cast from vector to point as
            // Grasshopper casts between wired parameters.
            List<Point3d> nodes = nodeTree.AllData().Select(v => new Point3d(v)).ToList();
            // AllData walks branches in ascending path order, so nodes[k] and the k-th normal come
            // from the same path.
            object[] angler = components["Angler"].Solve(lines, nodes, nTree.AllData(), 1.0);
            string[] names = { "w", "U", "V", "W" };
            for (int i = 0; i < names.Length; i++)
            {
                // Outputs 2 to 5 are the angle trees named w, U, V and W, so i picks angler[2 +
                // i].
                DataTree<double> angles = (DataTree<double>)angler[2 + i];
                foreach (GH_Path path in angles.Paths)
                {
                    Console.WriteLine(names[i] + " " + path + " " + string.Join(" ", angles.Branch(path).Select(a => a.ToString("0.00"))));
                }
            }
            DataTree<Vector3d> similar = (DataTree<Vector3d>)angler[6];
            foreach (GH_Path path in similar.Paths)
            {
                Console.WriteLine("Similar nodes " + path + ": " + string.Join("  ", similar.Branch(path).Select(v => v.ToString("0.000", null))));
            }
            // Output 8 holds one incline angle per line.
            DataTree<double> incline = (DataTree<double>)angler[8];
            Console.WriteLine("Incline per line: " + string.Join(" ", incline.AllData().Select(a => a.ToString("0.00"))));
        }

        /// <summary>
        /// A required list input named A with nickname a prints "A [a, list]"; the enum prints its
        /// member name.
        /// </summary>
        private static string Describe(GH_Param param)
        {
            return param.Name + " [" + param.NickName + ", " + param.Access + (param.Optional ? ", optional" : "") + "]";
        }
    }
}

/*
 * Drives the three components through Solve as a Grasshopper definition would, passing inputs in
 * registered order and reading outputs by index, then checks results against hand-worked geometry.
 * Grid builds the flat meshes shared by the Angler and DynamicRelaxation tests, and AssertVector
 * compares vectors component by component. The relaxation tests also check that supports stay put,
 * that energy falls, and that a fully supported structure reaches the iteration cap without
 * hanging.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Angler;
using DynamicRelaxation;
using Grasshopper;
using Grasshopper.Kernel.Data;
using Normal;
using Rhino.Geometry;
using Xunit;

namespace Gridshell.Tests
{
    public class GridshellTests
    {
        // A flat grid of 1 m lines with size x size cells, and its boundary nodes.
        private static List<Line> Grid(int size, List<Point3d> boundary)
        {
            // For size n the loops add 2n(n+1) lines and 4n boundary nodes: size 2 gives 12 lines
            // and 8 supports around one free node at (1,1,0), size 3 gives 24 lines and four
            // interior nodes.
            List<Line> lines = new List<Line>();
            for (int i = 0; i <= size; i++)
            {
                for (int j = 0; j <= size; j++)
                {
                    if (i < size) lines.Add(new Line(new Point3d(i, j, 0), new Point3d(i + 1, j, 0)));
                    if (j < size) lines.Add(new Line(new Point3d(i, j, 0), new Point3d(i, j + 1, 0)));
                    if (i == 0 || i == size || j == 0 || j == size) boundary.Add(new Point3d(i, j, 0));
                }
            }
            return lines;
        }

        private static void AssertVector(Vector3d expected, Vector3d actual)
        {
            // The precision argument rounds both values to 9 decimal places before comparing.
            Assert.Equal(expected.X, actual.X, 9);
            Assert.Equal(expected.Y, actual.Y, 9);
            Assert.Equal(expected.Z, actual.Z, 9);
        }

        [Fact]
        public void NormalWithoutNumNegatesTheSumOfUnitMemberVectors()
        {
            // Node 1 at the origin: the first line ends there, the other two start there.
            List<Line> lines = new List<Line>
            {
                new Line(new Point3d(2, 0, 0), new Point3d(0, 0, 0)),
                new Line(new Point3d(0, 0, 0), new Point3d(0, 3, 0)),
                new Line(new Point3d(0, 0, 0), new Point3d(0, 0, -4)),
            };
            object[] outputs = new NormalComponent().Solve(lines, null);

            GH_Path path = new GH_Path(1);
            AssertVector(new Vector3d(0, 0, 0), ((DataTree<Vector3d>)outputs[0]).Branch(path)[0]);
            AssertVector(new Vector3d(-1, -1, 1), ((DataTree<Vector3d>)outputs[1]).Branch(path)[0]);
        }

        [Fact]
        public void NormalOfALoneLineAlongXPointsUpAtBothEnds()
        {
            List<Line> lines = new List<Line> { new Line(new Point3d(0, 0, 0), new Point3d(5, 0, 0)) };
            DataTree<Vector3d> nTree = (DataTree<Vector3d>)new NormalComponent().Solve(lines, null)[1];

            // One branch per line end, and with a single member both normals come out as +Z.
            Assert.Equal(2, nTree.Paths.Count);
            AssertVector(new Vector3d(0, 0, 1), nTree.Branch(new GH_Path(0))[0]);
            AssertVector(new Vector3d(0, 0, 1), nTree.Branch(new GH_Path(1))[0]);
        }

        [Fact]
        public void NormalWithNumPointsAwayFromAPointBelowTheCentre()
        {
            // The centre is (1,0,0), so the reference point is (1,0,-1).
            List<Line> lines = new List<Line> { new Line(new Point3d(0, 0, 0), new Point3d(2, 0, 0)) };
            // With the reference point at (1,0,-1), each expected normal is the unit vector from
            // it to the end: (-1,0,1)/√2 at (0,0,0) and (1,0,1)/√2 at (2,0,0).
            DataTree<Vector3d> nTree = (DataTree<Vector3d>)new NormalComponent().Solve(lines, 1.0)[1];

            double s = Math.Sqrt(0.5);
            AssertVector(new Vector3d(-s, 0, s), nTree.Branch(new GH_Path(0))[0]);
            AssertVector(new Vector3d(s, 0, s), nTree.Branch(new GH_Path(1))[0]);
        }

        [Fact]
        public void AnglerOnAFlatRegularGrid()
        {
            List<Point3d> boundary = new List<Point3d>();
            List<Line> lines = Grid(3, boundary);
            // A separate line rising 1 over a run of 1.
            lines.Add(new Line(new Point3d(10, 0, 0), new Point3d(11, 0, 1)));
            // A column, with no projection on XY.
            lines.Add(new Line(new Point3d(20, 0, 0), new Point3d(20, 0, 3)));
            // Distinct merges shared endpoints, leaving 16 grid nodes plus two ends per extra
            // line, each given the normal +Z.
            List<Point3d> nodes = lines.SelectMany(l => new[] { l.From, l.To }).Distinct().ToList();
            List<Vector3d> normals = nodes.Select(p => new Vector3d(0, 0, 1)).ToList();

            object[] outputs = new AnglerComponent().Solve(lines, nodes, normals, 1.0);

            DataTree<double> w = (DataTree<double>)outputs[2];
            DataTree<double> U = (DataTree<double>)outputs[3];
            DataTree<double> V = (DataTree<double>)outputs[4];
            // Only the four interior nodes have four members.
            Assert.Equal(4, w.Paths.Count);
            foreach (GH_Path path in w.Paths)
            {
                Assert.All(w.Branch(path), a => Assert.Equal(90, a, 9));
                Assert.All(U.Branch(path), a => Assert.Equal(90, a, 9));
                Assert.All(V.Branch(path), a => Assert.Equal(0, a, 9));
            }

            DataTree<Vector3d> similar = (DataTree<Vector3d>)outputs[6];
            // The four interior nodes end up in a single branch under path 1.
            Assert.Equal(new List<GH_Path> { new GH_Path(1) }, similar.Paths);
            Assert.Equal(4, similar.Branch(new GH_Path(1)).Count);

            DataTree<double> incline = (DataTree<double>)outputs[8];
            // Incline branches follow line order; the rising line climbs 1 over a run of 1,
            // atan(1) = 45 degrees, and the column has no horizontal run, giving 90.
            Assert.Equal(45, incline.Branch(new GH_Path(lines.Count - 2))[0], 9);
            Assert.Equal(90, incline.Branch(new GH_Path(lines.Count - 1))[0], 9);
        }

        [Fact]
        public void AnglerMatchesNormalsToNodesByPosition()
        {
            List<Line> lines = new List<Line> { new Line(new Point3d(0, 0, 0), new Point3d(1, 0, 0)) };
            List<Point3d> nodes = new List<Point3d> { new Point3d(1, 0, 0), new Point3d(0, 0, 0) };
            List<Vector3d> normals = new List<Vector3d> { new Vector3d(1, 0, 0), new Vector3d(0, 1, 0) };

            // Nodes are listed opposite to the line's end order, so normals must be paired by
            // position: path 0 is (0,0,0), which takes the second normal (0,1,0).
            DataTree<Vector3d> nTree = (DataTree<Vector3d>)new AnglerComponent().Solve(lines, nodes, normals, 1.0)[1];

            AssertVector(new Vector3d(0, 1, 0), nTree.Branch(new GH_Path(0))[0]);
            AssertVector(new Vector3d(1, 0, 0), nTree.Branch(new GH_Path(1))[0]);
        }

        [Fact]
        public void AreEqualMatchesCyclicShiftsWithinHalfTheTolerance()
        {
            // A cyclic shift matches at tolerance 0; differences of 1 at tolerance 2 pass, so half
            // the tolerance is an inclusive bound; 1.5 fails, and lists of different lengths never
            // match.
            Assert.True(AnglerUtils.AreEqual(new List<double> { 90, 80, 70 }, new List<double> { 70, 90, 80 }, 0));
            Assert.True(AnglerUtils.AreEqual(new List<double> { 90, 80 }, new List<double> { 91, 79 }, 2));
            Assert.False(AnglerUtils.AreEqual(new List<double> { 90, 80 }, new List<double> { 91.5, 80 }, 2));
            Assert.False(AnglerUtils.AreEqual(new List<double> { 90, 90 }, new List<double> { 90 }, 2));
        }

        [Fact]
        public void DynamicRelaxationLiftsTheFreeNodeAndKeepsTheSupports()
        {
            List<Point3d> supports = new List<Point3d>();
            List<Line> lines = Grid(2, supports);

            object[] outputs = new DynamicRelaxationComponent().Solve(lines, supports, 0.1, 1000.0, 1.0, 5.0);

            List<Vector3d> nodes = (List<Vector3d>)outputs[1];
            List<double> energy = (List<double>)outputs[2];
            Assert.Equal(lines.Count, ((List<Line>)outputs[0]).Count);
            Assert.True(energy.Last() < 5e-5);
            foreach (Point3d support in supports)
            {
                // Contains uses exact equality, so a support that moved at all fails the test.
                Assert.Contains(new Vector3d(support), nodes);
            }
            // Single throws unless exactly one node is not a support, here the free centre of the
            // 2 x 2 grid.
            Vector3d middle = nodes.Single(n => !supports.Contains(new Point3d(n)));
            Assert.Equal(1, middle.X, 9);
            Assert.Equal(1, middle.Y, 9);
            Assert.True(middle.Z > 0);

            // A stiffer, larger grid settles instead of diverging.
            supports.Clear();
            // Stiffness 10000 on the 4 x 4 grid; every node must end with z between 0 and 1.
            nodes = (List<Vector3d>)new DynamicRelaxationComponent().Solve(Grid(4, supports), supports, 0.1, 10000.0, 1.0, 5.0)[1];
            Assert.All(nodes, n => Assert.InRange(n.Z, 0, 1));
        }

        [Fact]
        public async Task DynamicRelaxationStopsAtTheCapWhenEveryNodeIsSupported()
        {
            Point3d a = new Point3d(0, 0, 0);
            Point3d b = new Point3d(1, 0, 0);
            List<Line> lines = new List<Line> { new Line(a, b) };

            // Run aside, so that a solve that never returns fails the test instead of hanging it.
            Task<object[]> solve = Task.Run(() => new DynamicRelaxationComponent().Solve(lines, new List<Point3d> { a, b }, 0.1, 1000.0, 1.0, 5.0));
            // WhenAny returns whichever task finishes first, so if the 60 s delay wins,
            // Assert.Same fails instead of waiting forever; the solve keeps running in the
            // background.
            Assert.Same(solve, await Task.WhenAny(solve, Task.Delay(TimeSpan.FromSeconds(60))));
            object[] outputs = await solve;

            Assert.Equal(new List<Vector3d> { new Vector3d(a), new Vector3d(b) }, (List<Vector3d>)outputs[1]);
            // With both ends supported nothing moves, and 1501 energy entries show the loop ran to
            // its cap instead of stopping early.
            Assert.Equal(1501, ((List<double>)outputs[2]).Count);
        }
    }
}

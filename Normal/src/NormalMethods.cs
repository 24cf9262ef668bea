/*
 * Builds a graph from line endpoints and derives a normal vector at each graph node.
 * ElementNodeSystem merges endpoints into Nodes and links each line, as an Element, to both of its
 * end nodes. nodes and positions are kept as parallel lists, so a node's index is also its
 * position index. After that, either Normaller computes normals from each node's connected
 * elements, or PointNormaller points each normal away from a lowered centroid. Both append one
 * branch per node, keyed by node index, to nNodes for positions and nTree for normals, so the
 * graph must be built first and each instance used for one solve.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Rhino;
using Rhino.Geometry;
using Grasshopper;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Data;
using Rhino.Geometry.Intersect;
using System.Resources;


namespace Normal
{
    public class Element
    {
        public int index;

        public Node startNode;
        public Node endNode;

        /// <summary>
        /// Registers the element with both end nodes, which is how Normaller later finds a node's
        /// neighbours; a line whose ends coincide adds itself twice to the same node.
        /// </summary>
        public Element(int _index, Node _startNode, Node _endNode)
        {
            index = _index;
            startNode = _startNode;
            endNode = _endNode;
            startNode.elements.Add(this);
            endNode.elements.Add(this);
        }
    }

    public class Node
    {
        public int index;

        public List<Element> elements;
        /// <summary>
        /// Assigned only in the multi-element branch of Normaller.
        /// </summary>
        public Vector3d n;

        public Node(int _index)
        {
            index = _index;
            elements = new List<Element>();
            n = new Vector3d();
        }
    }

    public class NormalMethods 
    {
        public double inputNumber;

        public List<Element> elements = new List<Element>();
        public List<Node> nodes = new List<Node>();
        /// <summary>
        /// Parallel to nodes: positions[i] is the location of nodes[i], because GenerateNode
        /// appends to both lists together.
        /// </summary>
        public List<Vector3d> positions = new List<Vector3d>();

        public DataTree<Vector3d> nNodes = new DataTree<Vector3d>();
        public DataTree<Vector3d> nTree = new DataTree<Vector3d>();
        public List<int> indexList = new List<int>();
        public Vector3d normalPoint = new Vector3d();

        public NormalMethods()
        {
        }

        public Node GenerateNode(Vector3d position)
        {
            // IndexOf compares Vector3d values for equality with no tolerance, so only endpoints
            // with identical coordinates share a node; the lookup is linear in the number of
            // nodes.
            int pos_index = positions.IndexOf(position);
            if (pos_index == -1)
            {
                // The new index equals the current count, which keeps node.index equal to its slot
                // in both nodes and positions.
                Node node = new Node(nodes.Count());
                nodes.Add(node);
                positions.Add(position);
                return node;
            }
            else
            {
                Node node = nodes[pos_index];
                return node;
            }
        }

        public void ElementNodeSystem(List<Line> inputLines)
        {
            foreach (Line inputLine in inputLines)
            {
                Vector3d startPoint = new Vector3d(inputLine.From.X, inputLine.From.Y, inputLine.From.Z);
                Vector3d endPoint = new Vector3d(inputLine.To.X, inputLine.To.Y, inputLine.To.Z);

                Node startNode = GenerateNode(startPoint);
                Node endNode = GenerateNode(endPoint);

                Element element = new Element(elements.Count(), startNode, endNode);
                elements.Add(element);
            }
        }

        public void Normaller()
        {
            foreach (Node node in nodes)
            {
                List<Vector3d> vectorList = new List<Vector3d>();
                GH_Path path = new GH_Path(node.index);

                // A node reached by exactly one element, such as a line end not shared with
                // another line, takes the else branch.
                if (node.elements.Count() > 1)   // Meshes with multiple line elements connected
                {
                    for (int i = 0; i < node.elements.Count(); i++)
                    {
                        Element element = node.elements[i];
                        // Both branches give the unit direction from this node toward the
                        // element's other end, whichever end of the line the node is.
                        if (element.endNode.index != node.index)
                        {
                            Vector3d startPosition = positions[element.startNode.index];
                            Vector3d endPosition = positions[element.endNode.index];
                            Vector3d testVector = endPosition - startPosition;
                            testVector.Unitize();
                            vectorList.Add(testVector);
                        }
                        else
                        {
                            Vector3d startPosition = positions[element.endNode.index];
                            Vector3d endPosition = positions[element.startNode.index];
                            Vector3d testVector = endPosition - startPosition;
                            testVector.Unitize();
                            vectorList.Add(testVector);
                        }
                    }
                    // The negated sum of those directions points away from the neighbours. For
                    // example, directions (0.6,0,-0.8) and (-0.6,0,-0.8) sum to (0,0,-1.6) and
                    // yield (0,0,1.6), which is left unnormalised.
                    Vector3d nVector = NormalUtils.GenerateNVector(vectorList);
                    nTree.Add(nVector, path);

                    // Add node position
                    Vector3d position = positions[node.index];
                    nNodes.Add(position, path);

                    // Add normal i.e. save as a property
                    node.n = nVector;
                }
                else
                {
                    // get element
                    Element element = node.elements[0];
                    Vector3d position = positions[node.index];
                    nNodes.Add(position, path);
                    Vector3d testVector = new Vector3d();
                    Vector3d newVector = new Vector3d();
                    if (element.endNode.index != node.index)
                    {
                        Vector3d startPosition = positions[element.startNode.index];
                        Vector3d endPosition = positions[element.endNode.index];
                        testVector = endPosition - startPosition;
                        testVector.Unitize();
                    }
                    else
                    {
                        Vector3d startPosition = positions[element.endNode.index];
                        Vector3d endPosition = positions[element.startNode.index];
                        testVector = endPosition - startPosition;
                        testVector.Unitize();
                    }
                    // At a free end, the normal is the cross product of the element direction with
                    // a horizontal axis chosen by its dominant horizontal component. For example,
                    // direction (1,0,0) crossed with (0,1,0) gives (0,0,1), and direction (0,1,0)
                    // crossed with (-1,0,0) also gives (0,0,1), so horizontal elements get upward
                    // normals.
                    double signX = Math.Sign(testVector.X);
                    double signY = Math.Sign(testVector.Y);
                    double absX = Math.Abs(testVector.X);
                    double absY = Math.Abs(testVector.Y);

                    if (absX > absY)
                    {
                        Vector3d yVector = new Vector3d(0, signX * 1, 0);
                        newVector = Vector3d.CrossProduct(testVector, yVector);
                        nTree.Add(newVector, path);
                    }
                    else
                    {
                        Vector3d xVector = new Vector3d(-1 * signY, 0, 0);
                        newVector = Vector3d.CrossProduct(testVector, xVector);
                        nTree.Add(newVector, path);
                    }
                }
            }
        }

        public void PointNormaller()
        {
            // Generate point for center
            double sumX = 0;
            double sumY = 0;
            double sumZ = 0;

            // The centroid averages unique node positions, not line endpoints, so an endpoint
            // shared by several lines counts once.
            for (int i = 0; i < (positions.Count()); i++)
            {
                sumX = sumX + positions[i].X;
                sumY = sumY + positions[i].Y;
                sumZ = sumZ + positions[i].Z;
            }

            double avgX = sumX / (positions.Count());
            double avgY = sumY / (positions.Count());
            double avgZ = sumZ / (positions.Count());

            // A positive inputNumber lowers the point below the centroid; a negative one raises it
            // above.
            normalPoint = new Vector3d(avgX, avgY, avgZ - inputNumber);

            // Generate normals
            foreach (Node node in nodes)
            {
                GH_Path path = new GH_Path(node.index);

                // get node position
                nNodes.Add(positions[node.index], path);

                // Each normal is the unit vector from the lowered point to the node. For example,
                // nodes (0,0,0) and (2,0,0) with inputNumber 1 give the point (1,0,-1), and the
                // first node's normal is (-0.707,0,0.707).
                Vector3d newLine = positions[node.index] - normalPoint;

                newLine.Unitize();

                nTree.Add(newLine, path);
            }
        }


    }
}

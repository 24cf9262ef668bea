using System;
using System.Collections.Generic;
using System.Linq;
using Rhino.Geometry;
using Rhino.Collections;
using Grasshopper.Kernel.Data;
using Grasshopper;
using Rhino.Geometry.Collections;

namespace Angler
{
    /// <summary>
    /// Builds the node network and fills all output trees; nodes and positions share the same
    /// index.
    /// </summary>
    public class AnglerMethods
    {
        //Input lists, the node element system and the output trees.
        public List<Point3d> inputNodes;
        public List<Vector3d> nInputVectors;
        public List<Element> gridlines = new List<Element>();
        public List<Node> nodes = new List<Node>();
        public List<Vector3d> positions = new List<Vector3d>();
        public DataTree<Vector3d> nodeTree = new DataTree<Vector3d>();
        public DataTree<Vector3d> nTree = new DataTree<Vector3d>();
        public DataTree<double> meshAngleTree = new DataTree<double>();
        public DataTree<double> VTree = new DataTree<double>();
        public DataTree<double> UTree = new DataTree<double>();
        public DataTree<double> WTree = new DataTree<double>();
        public DataTree<Vector3d> similiarNodesTree = new DataTree<Vector3d>();
        public DataTree<Line> lineTree = new DataTree<Line>();
        public DataTree<double> inclineTree = new DataTree<double>();

        //Generates a node from a Vector3d.
        public Node GenerateNode(Vector3d position)
        {
            // Node identity is exact coordinate equality; ends that differ by any rounding create
            // separate nodes.
            int nodes_index = positions.IndexOf(position);
            if (nodes_index == -1)
            {
                //If the node vector is not in the list vectors, creates a new node and with an index given after how many nodes there are already in nodes. 
                Node node = new Node(nodes.Count());
                //Adds the node to nodes.
                nodes.Add(node);
                //Adds the node to positions.
                positions.Add(position);
                //returns the node.
                return node;
            }
            else {
                //If the node vector is in the positions list, returns the node at the given index in nodes.
                Node node = nodes[nodes_index];
                return node;
            }
        }
  
        //Takes a line (PolyLine, with only two vertices) as an input. Creates the start and the end node of the input line.
        public void NodeElementSystem(List< Line> inputLines)
        {
            //Loops over all lines, creates a vector of the start and the end of the line. Maps these vectors to their corresponding node. If the node is already made it will not be made again.
            foreach (var inputLine in inputLines)
            {
                //Vector from start point of the line
                Vector3d start = new Vector3d(inputLine.From.X, inputLine.From.Y, inputLine.From.Z);
                //Vector from end point of the line
                Vector3d end = new Vector3d(inputLine.To.X, inputLine.To.Y, inputLine.To.Z);

                //Creates the corresponding nodes of the start and the end of the line.
                Node startNode = GenerateNode(start);
                Node endNode = GenerateNode(end);

                //Creates the element of the line.
                Element element = new Element(gridlines.Count(), startNode, endNode);

                //Adds the element to the list of elements 
                gridlines.Add(element);
            }
        }

        //Sets the normalVectors in nodes form the nodeVectorTouple. We can not be sure that the nodes will be made in the same order as the vectors they corresponds to therfore we need to find connections between all the vectors by looping through vectors und find the fitting vector.
        public void setNormalVectors() {
            // Only exact coordinate matches set a normal; with duplicate input points the last
            // match wins.
            for (int i = 0; i < positions.Count(); i++) {
                Vector3d vec = positions[i];
                for (int ii = 0; ii < inputNodes.Count(); ii++) {
                    Point3d v = inputNodes[ii];
                    Vector3d v2 = new Vector3d(v.X,v.Y,v.Z);
                    if (vec == v2)
                    {
                        // Throws if nInputVectors is shorter than inputNodes.
                        nodes[i].n = nInputVectors[ii];
                    }
                }
            }
        }

        //Outputs the incline angle of the input lines.
        public void Incline(List<Line> inputLines) {
            //Variable _i that is beeing used to create paths. Loops over all input lines and creats a new path even after _i. Uses the fact that the lines are vectors which is assumed to have an origin in origo as base to look at their angle with their orthogonal projection on the XY-plane.
            int _i = 0;
            // Path index equals line index, so lineTree and inclineTree align branch for branch
            // with the input.
            foreach (var line in inputLines)
            {
                //Creates a path.
                GH_Path pt = new GH_Path(_i);
                //Make the line a vector.
                Vector3d lineVec = new Vector3d(line.To.X-line.From.X,line.To.Y- line.From.Y, line.To.Z-line.From.Z);

                //Creates a vector on the XY plane with the same X and Y values as the vector that has an origin in origo.
                Vector3d lineVecOnXY = new Vector3d(lineVec.X,lineVec.Y, 0);

                //Computes the angle between the two new generated vectors. A vertical line has no projection on XY and stands at 90 degrees.
                double angle = lineVecOnXY.IsZero ? Math.PI / 2 : Vector3d.VectorAngle(lineVec, lineVecOnXY);

                //Conveter the angle to degrees.
                double angleDegrees = AnglerUtils.ConvertToDegrees(angle);                
                
                //Adds the angle as output on th path that corresponds to the index of the line.

                inclineTree.Add(angleDegrees, pt);

                //Adds the line as output om the path that corresponds to the index of the line.
                lineTree.Add(line, pt);

                _i++;             
            }
        }

        public void Angler()
        {
            //Loops over every node, creates a path for every node in nTree, nodeTree, meshAngleTree, UTree, VTree and WTree.
            foreach (var node in nodes)
            {               
                //Sets lists of Vectorlist and VectorNodeToupleList.
                List<VectorNodeTouple> vectorNodeTupleList = new List<VectorNodeTouple>();
                List<VectorNodeTouple> sortedVectorNodeTupleList = new List<VectorNodeTouple>();
                GH_Path pt = new GH_Path(node.index);

                //Sets outputlists.
                List<double> meshAngle = new List<double>();
                List<double> U = new List<double>();
                List<double> V = new List<double>();
                List<double> W = new List<double>();

                //checks if the node has more than three elements, otherwise skips the angles of the node
                if (node.elements.Count() > 3)
                {
                    //Loops over every element in the node, checks if elements start or end node is this node. Then creates a vector the points away from the node and adds the node in wich the vector is pointing to, to the vectorNodeToupleList list.
                    for (int i = 0; i < node.elements.Count(); i++)
                {
                        Element element = node.elements[i];
                        // Orients every member vector away from this node, paired with the node at
                        // its far end.
                        if (element.endNode.index != node.index)
                        {
                            Vector3d w_i = positions[element.endNode.index] - positions[element.startNode.index];
                            w_i.Unitize();
                            VectorNodeTouple vectorNodeTouple_i = new VectorNodeTouple(w_i, element.endNode);
                            vectorNodeTupleList.Add(vectorNodeTouple_i);
                        }
                        else
                        {
                            Vector3d _w_i = positions[element.startNode.index] - positions[element.endNode.index];
                            _w_i.Unitize();
                            VectorNodeTouple vectorNodeTouple_i = new VectorNodeTouple(_w_i, element.startNode);
                            vectorNodeTupleList.Add(vectorNodeTouple_i);
                        }
                    }

                    //Sets the output variables _n, _node.

                    Vector3d _n = node.n;
                    nTree.Add(_n, pt);

                    Vector3d _node = positions[node.index];
                    nodeTree.Add(_node, pt);
                    //Sorts the VectorNodeToupleList in the funciton SortVectors.
                    sortedVectorNodeTupleList = AnglerUtils.SortVectors(vectorNodeTupleList);
                    //Splits the sortedVectorNodeToupleList into a list of vector and a list of nodes.
                    List<Vector3d> vectorList = sortedVectorNodeTupleList.Select(x => x.vector).ToList();
                    List<Node> adjacentNodes = sortedVectorNodeTupleList.Select(x => x.node).ToList();

                    //Calculates the meshAngle, adds it to the datatree, adds it to an output list and node.
                    meshAngle = AnglerUtils.MeshAngle(vectorList);
                    node.meshAngleList = meshAngle;
                    meshAngleTree.AddRange(meshAngle, pt);

                    //Calculates the UList, adds it to the datatree, adds it to an output list and node.
                    U = AnglerUtils.UAngle(vectorList, _n);
                    node.UList = U;
                    UTree.AddRange(U, pt);

                    //Calculates the VList, adds it to the datatree, adds it to an output list and node.
                    V = AnglerUtils.VAngle(vectorList, _n);
                    node.VList = V;
                    VTree.AddRange(V, pt);

                    //Calculates the WList, adds it to the datatree, addss it to an output list and node.
                    W = AnglerUtils.WAngle(node, adjacentNodes);
                    node.WList = W;
                    WTree.AddRange(W, pt);
                }
                else
                {
                    // The node still gets a branch at its own index, so branches stay aligned with
                    // node indices.
                    Vector3d _node = positions[node.index];
                    nodeTree.Add(_node, pt);
                    nTree.Add(node.n, pt);
                }
            }

        }
        // Outputs all points ad path with index corresponding to the list of nodes.
        //Loops over the nodes can fing nodes identical with a tolerance, if these are found the function adds a path with the corresponding path to the similiarNodesTree with path index going from 1-(number of groups of similiar nodes).
        public void SimiliarNodes(double tolerance)
        {
            //Sets pathindex i = 0.
            int i = 0;
            // Positions already in a group or already used as a seed; each node joins at most one
            // group.
            List<Vector3d> simNodeCheckList = new List<Vector3d>();
            for(int x = 0; x < nodes.Count(); x++) {               
                List<Vector3d> simNodesList = new List<Vector3d>();                
                Node node = nodes[x];
                //checks if the node has more than three elements, otherwise skips the node
                if (node.elements.Count() > 3)
                {
                    Vector3d node_pos = positions[node.index];
                    if (!simNodeCheckList.Contains(node_pos))
                    {
                        simNodeCheckList.Add(node_pos);
                        // Mesh angles are not compared; only U, V and W decide similarity.
                        var UList = node.UList;
                        var VList = node.VList;
                        var WList = node.WList;

                        for (int ii = 0; ii < nodes.Count(); ii++)
                        {
                            Node _node = nodes[ii];
                            if (_node.elements.Count() > 3)
                            {
                                Vector3d _node_pos = positions[_node.index];
                                // Skips the seed itself and nodes already placed in an earlier
                                // group.
                                if (!simNodeCheckList.Contains(_node_pos))
                                {
                                    var _UList = _node.UList;
                                    var _VList = _node.VList;
                                    var _WList = _node.WList;

                                    //Compares the two nodes with the AnglerUtils funciton arenEqual
                                    bool areEqual = AnglerUtils.AreEqual(UList, _UList, tolerance) && AnglerUtils.AreEqual(VList, _VList, tolerance) && AnglerUtils.AreEqual(WList, _WList, tolerance);

                                    //If these are equal Adds the Ndoe_pos to simNodeCheckList, check if the SimilarNodesList contains Node_pos. If it coonditon is false it adds Node_pos to SimilarNodesList. Adds the Node_pos_ to Similarnodeslist.
                                    if (areEqual)
                                    {                                        
                                        simNodeCheckList.Add(_node_pos);
                                        if (!simNodesList.Contains(node_pos))
                                        {
                                            simNodesList.Add(node_pos);
                                        }                                      
                                        simNodesList.Add(_node_pos);                                      
                                    }
                                }
                            }
                        }
                        //Checks if the SimilarNodesList is empty, if it is not. Adds a pathindex = i+1. Uses the funciton AddRange to add the list of sim nodes to the path (AddRange only takes lists. Updates path index i = i+1.                     
                        if (simNodesList.Count() > 1)
                        {
                            i += 1;
                            GH_Path pt_1 = new GH_Path(i);
                            similiarNodesTree.AddRange(simNodesList, pt_1);
                        }
                    }
                }
            }
           
        }
    }
}

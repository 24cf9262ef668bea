using System.Collections.Generic;
using Rhino.Geometry;
using Rhino.Collections;
using Grasshopper.Kernel.Data;
using Grasshopper;
using Rhino.Geometry.Collections;

namespace Angler
{
    /// <summary>
    /// A member between two nodes; its index is its position in the input line list.
    /// </summary>
    public class Element
    {
        //Constructs an element. The element is connecten two nodes, a start node and a end node. It gets an index.
        public int index;
        public Node startNode;
        public Node endNode;

        //Constructor:
        public Element(int _index, Node _startNode, Node _endNode)
        {
            index = _index;
            startNode = _startNode;
            endNode = _endNode;
            //Adds the element to its nodes.
            startNode.elements.Add(this);
            endNode.elements.Add(this);
        }
    }
    /// <summary>
    /// Grid node; its index is its position in AnglerMethods.nodes and positions.
    /// </summary>
    public class Node
    {

        //Creates a Node. The node gets an index, it have a list of elements connected to it. It had a normalvector, a list of mesh angle, a U-angle, V-angle and tortional W-angle.
        public int index;
        public List<Element> elements;
        public Vector3d n;
        public List<double> meshAngleList;
        public List<double> UList;
        public List<double> VList;
        public List<double> WList;

        //Constructor:
        public Node(int _index)
        {
            index = _index;
            elements = new List<Element>();
            // The normal starts as the zero vector and stays so if no input node matches this
            // position.
            n = new Vector3d();
            // The angle fields stay null until Angler fills them for nodes with more than three
            // members.
        }
    }
}

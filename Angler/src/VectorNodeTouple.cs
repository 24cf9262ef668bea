using Rhino.Geometry;
using System;

namespace Angler
{
    /// <summary>
    /// Pairs a member direction with the neighbour node it points to, so sorting keeps them
    /// together.
    /// </summary>
    public class VectorNodeTouple
    {
        //Constructs a vector node touple with a vector x and a node y, puts them together in a Tuple.
        public Vector3d vector;
        public Node node;
        public VectorNodeTouple(Vector3d _vec, Node _node)
        {
            //Creates a class that is a collection of two objects.
            vector = _vec;
            node = _node;
            
        }
    }
}

/*
 * Turns a set of lines into a spring network and moves it by explicit damped time steps.
 * NodeElementSystem merges endpoints with equal coordinates into shared nodes, builds one element
 * per line, flags support nodes and sizes the per-node lists. mass and stiffness must be set
 * before it runs, because they are copied into nodes and elements there. Each step is then
 * ResidualForces on currentPositions followed by DynamicRelaxation, which moves free nodes and
 * records kinetic energy. All per-node lists are indexed by Node.index.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Rhino.Geometry;
using Grasshopper.Kernel;


namespace DynamicRelaxation
{
    /// <summary>
    /// A lumped-mass point whose index is both its place in the nodes list and its slot in every
    /// per-node vector list.
    /// </summary>
    public class Node
    {
        public int index;
        public double mass;
        public List<Element> elements;
        public bool support;

        public Node(int _index, double _mass)
        {
            index = _index;
            mass = _mass;
            support = false;
            elements = new List<Element>();

        }

    }

    /// <summary>
    /// Element class
    /// </summary>
    public class Element
    {
        public int index;
        public Node start;
        public Node end;
        public double stiffness;
        public double length_0;

        public Element(int _index, Node _start, Node _end, double _stiffness,  double _length_0)
        {
            index = _index;
            start = _start;
            end = _end;
            stiffness = _stiffness;
            length_0 = _length_0;

            // Registering the element on both end nodes is what lets ResidualForces find every
            // spring acting on a node.
            start.elements.Add(this); // Connect node "start" with this element
            end.elements.Add(this); // Connect node "end" with this element
        }

       

        /// <summary>
        /// Returns the spring force along the vector from end to start, scaled by strain times
        /// stiffness. For example, rest length 2, current length 3 and stiffness 100 give strain
        /// 0.5 and a force of length 50; a compressed element gives a negative factor.
        /// </summary>
        public Vector3d InternalForce(List<Vector3d> _positions) // Get internal force acting on element
        {
            Vector3d pos_difference = _positions[start.index] - _positions[end.index];
            double length_change = (pos_difference.Length - length_0) / length_0;
            double springForce = length_change * stiffness;
            pos_difference.Unitize();

            return springForce * pos_difference;
        }
    }

    public class DynamicRelaxationMethods
    {
        public List<Element> elements = new List<Element>();
        public List<Node> nodes = new List<Node>();
        public List<Vector3d> positions = new List<Vector3d>();

        public List<Vector3d> previousPositions = new List<Vector3d>();
        public List<Vector3d> currentPositions = new List<Vector3d>();
        public List<Vector3d> residualForces = new List<Vector3d>();
        public List<Vector3d> previousVelocities = new List<Vector3d>();
        public List<double> listEk = new List<double>();
        public double stiffness;
        public double mass;
        public double load;
        public double A;
        public double B;
        public double dt;

        public double Ek = 0;

        // Dynamic Relaxation Methods

        // Generate nodes

        public Node GenerateNode(Vector3d position, double mass)
        {
            // IndexOf compares coordinates exactly, so lines share a node only when their
            // endpoints are identical. positions and nodes grow together, so the found index is
            // also the node's index, and a reused node keeps its first mass.
            int index = positions.IndexOf(position);

            if (index == -1) // New position
            {
                Node node = new Node(nodes.Count(), mass);
                nodes.Add(node);
                positions.Add(position);
                return node;
            }
            else
            {
                Node node = nodes[index];
                return node;
            }
    
        }

        /// <summary>
        /// This method creates node-element connectivity and evaluates nodes forming a grid, nodes forming boundary conditions.
        /// </summary>
        public void NodeElementSystem(List<Line> lines, List<Point3d> supports)
        {
            foreach (Line line in lines) // Generate all nodes forming a "grid".
            {
                Vector3d s = new Vector3d(line.From.X, line.From.Y, line.From.Z);
                Vector3d e = new Vector3d(line.To.X, line.To.Y, line.To.Z);

                Node startNode = GenerateNode(s, mass);
                Node endNode = GenerateNode(e, mass);

                Element newElement = new Element(elements.Count(), startNode, endNode, stiffness, line.Length);
                elements.Add(newElement);
            }

            foreach (Point3d point in supports) // Evaluate nodes forming boundary condiitons.
            {
                Vector3d pos = new Vector3d(point.X, point.Y, point.Z);
                // Supports also need an exact coordinate match; points off every line endpoint are
                // silently ignored.
                int index = positions.IndexOf(pos);

                if (index != -1)
                {
                    nodes[index].support = true;
                }
            }

            // positions keeps the input coordinates, while currentPositions is the copy that the
            // steps update.
            foreach (Vector3d pos in positions) // Necessary inputs for DynamicRelaxation.
            {             
                previousPositions.Add(pos);
                currentPositions.Add(pos);
                residualForces.Add(new Vector3d());
            }

            foreach (Node node in nodes) // Necessary inputs for DynamicRelaxation.
            {
                previousVelocities.Add(new Vector3d(0, 0, 0));
            }
               
        }

        /// <summary>
        /// Based on the input positions the internal force is evaluated for each node together with the external forces. 
        /// Then the residual forces are calculated.
        /// </summary>
        public void ResidualForces(List<Vector3d> _positions)
        {
            foreach (Node node in nodes)
            {
                // Starts from a constant load of mass times 9.82 along +Z, using the class-wide
                // mass rather than the node's own.
                Vector3d resForce = new Vector3d(0, 0, mass * 9.82);

                foreach (Element element in node.elements)
                {
                    // The start node takes the negated force, so a stretched element pulls its two
                    // ends toward each other.
                    if (element.start == node)
                    {
                        resForce = resForce - element.InternalForce(_positions);
                    }
                    else
                    {
                        resForce = resForce + element.InternalForce(_positions);
                    }
                }

                residualForces[node.index] = resForce;
            }
        }

        public void DynamicRelaxation()
        {
            Ek = 0; // Reset kinetic energy

            foreach (Node node in nodes) // Loop through nodes and calculate their position for the next iteration.
            {
                // Support nodes keep their position and velocity and add nothing to Ek.
                if (node.support == false) // Do nothing to nodes that form boundery conditions. 
                {
                    Vector3d currentPos = currentPositions[node.index];
                    Vector3d acceleration = residualForces[node.index] / node.mass;
                    // A scales the old velocity and B the new acceleration; with damping 0.1 the
                    // caller's formulas give A = 0.95/1.05 ≈ 0.905 and B ≈ 0.952. The position
                    // update then uses this new velocity.
                    Vector3d velocity = A * previousVelocities[node.index] + B * acceleration * dt;
                    Vector3d newPos = currentPos + dt * velocity;

                    previousVelocities[node.index] = velocity;
                    previousPositions[node.index] = currentPos;
                    currentPositions[node.index] = newPos;

                    Ek += 0.5 * node.mass * velocity.Length * velocity.Length; 
                }
            }

            // One entry per call, so listEk[i] is the energy after step i, which the caller
            // compares between consecutive steps.
            listEk.Add(Ek);
        }

    }
    
}

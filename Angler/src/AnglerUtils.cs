using Rhino.Geometry;
using Rhino.Geometry.Collections;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Angler
{
    /// <summary>
    /// Pure geometry helpers; every angle they return is in degrees.
    /// </summary>
    public static class AnglerUtils
    {
        //Convert radians to degrees
        public static double ConvertToDegrees(double angle)
        {
            return angle * 180 / Math.PI;
        }
        //Unit Circle Angle
        public static double UnitCircleAngle(Vector3d vector)
        {
            //Takes a vector and gives the corresponding counterclockwise cartesian angle with start on (1,0), by using the unitcircle.

            //Assigns vec.X and vec.Y to x, y.
            double x = vector.X; double y = vector.Y;

            //Pi.
            double pi = Math.PI;

            //Unit circle angle.
            double angle = Math.Atan2(y, x);

            // Special case for the exact vector (-1,-1), which gives the same 225 as Atan2.
            if (x == -1 && y == -1)
            {
                return 225;
            }
            else if (angle >= 0) {
                //Returns the angle.
                return ConvertToDegrees(angle);
            }
            else
            {
                //Gets angle between 180 and 360.
                return ConvertToDegrees(2 * pi + angle);
            }
        }

        //Sorts the vector list, after the angle
        public static List<VectorNodeTouple> SortVectors(List<VectorNodeTouple> vectorNodeTupleList)
        {
            // Sorting by the counterclockwise XY angle orders members around the node as seen from
            // above, ignoring Z.
            return vectorNodeTupleList.OrderBy(vectorNodeTuple => UnitCircleAngle(vectorNodeTuple.vector)).ToList();
        }      

        //Calculates mesh angle as a list of doubles, needs a sorted list of vectors as input
        public static List<double> MeshAngle(List<Vector3d> vectorList) {
            // Returns one angle per vector, n angles for n vectors; an empty list throws at the
            // closing angle.
            List<double> meshAngle = new List<double>();

            //Loop that goes through all the neighbouring vectors, compares these and adds the angle to the meshAngle list.
            for (int i = 1; i < vectorList.Count(); i++)
            {          
                // Vector3d.VectorAngle gives the unsigned angle in 0..180 degrees, so a gap wider
                // than 180 is reported as 360 minus it.
                double angle = Vector3d.VectorAngle(vectorList[i - 1], vectorList[i]);
                double angleDegrees = ConvertToDegrees(angle);
                meshAngle.Add(angleDegrees);
            }

            //Compares the last and the first vector in the vector list. Adds this angle to the meshAngle list. 
            double extremeAngle = Vector3d.VectorAngle(vectorList[vectorList.Count() - 1], vectorList[0]);
            double extreamAngleDegrees = ConvertToDegrees(extremeAngle);
            meshAngle.Add(extreamAngleDegrees);

            //Returns meshAngle list as output.
            return meshAngle;
        }

        //Calculates U angle, needs a sorted of vectors as input and a normalVector

        public static List<double> UAngle(List<Vector3d> vectorList, Vector3d normalVec) {
            // Creates a list for the UAngle
            List<double> Uangle = new List<double>();
            // Each vector keeps its X and Y and gets a new Z chosen so the result is perpendicular
            // to the normal.
            for (int i = 1; i < vectorList.Count(); i++) {
                // Projects vertically onto the plane perpendicular to the normal vector
                double znv1 = (-vectorList[i-1].X * normalVec.X - vectorList[i - 1].Y * normalVec.Y) / normalVec.Z;
                Vector3d vecXYNormalVec1 = new Vector3d(vectorList[i-1].X, vectorList[i-1].Y, znv1);
                vecXYNormalVec1.Unitize();

                double znv2 = (-vectorList[i].X * normalVec.X - vectorList[i].Y * normalVec.Y) / normalVec.Z;
                Vector3d vecXYNormalVec2 = new Vector3d(vectorList[i].X, vectorList[i].Y, znv2);
                vecXYNormalVec2.Unitize();

                // Calculates the angle between the projected vectors
                double angle = Vector3d.VectorAngle(vecXYNormalVec1, vecXYNormalVec2);
                double angleDegrees = ConvertToDegrees(angle);
                // adds the angle to the list
                Uangle.Add(angleDegrees);
            }
            // For the last vector corresponding to the first vector.

            int it = vectorList.Count() - 1;
            // Same projection for the closing pair, last vector with first, so U also has one
            // entry per vector.
            double znv = (-vectorList[it].X * normalVec.X - vectorList[it].Y * normalVec.Y) / normalVec.Z;
            Vector3d vecXYNormalVec = new Vector3d(vectorList[it].X, vectorList[it].Y, znv);
            vecXYNormalVec.Unitize();

            double znv0 = (-vectorList[0].X * normalVec.X - vectorList[0].Y * normalVec.Y) / normalVec.Z;
            Vector3d vecXYNormalVec0 = new Vector3d(vectorList[0].X, vectorList[0].Y, znv0);
            vecXYNormalVec0.Unitize();

            // Calculates the angle between the projected vectors
            double angle2 = Vector3d.VectorAngle(vecXYNormalVec, vecXYNormalVec0);
            double angleDegrees2 = ConvertToDegrees(angle2);
            // Adds the last angle to the Uangle list.
            Uangle.Add(angleDegrees2);
            return Uangle;
        }

        //Calculates the VAngle, needs a sorted list of vectors and a normalVector as input
        public static List<double> VAngle(List<Vector3d> vectorList, Vector3d normalVec) {
            List<double> VAngle = new List<double>();
            // V is the member's elevation off the plane perpendicular to the normal, between 0 and
            // 90. Example: 120 degrees to the normal gives 30.
            for (int i = 0; i < vectorList.Count(); i++) {
                //Computes the angle between the vector and the normalVec in the node. If this angle is above 90 it should sbutract 90. If it is below 90 it should subtract the angle from 90 and we get the corrosponding VAngle.
                double angle = Vector3d.VectorAngle(vectorList[i], normalVec);
                double degreeAngle = ConvertToDegrees(angle);
                if (degreeAngle >= 90)
                {
                    double v = degreeAngle - 90;
                    VAngle.Add(v);

                }
                else {
                    double v = 90 - degreeAngle;
                    VAngle.Add(v);
                }
            }
            // Returns the VAngle list
            return VAngle;
        }

        //Calculates the W or tortional angle, needs a centernode and a list of the adjacent nodes as input      
        public static List<double> WAngle(Node centerNode, List<Node> adjacetNodes)
        {
            //Sets some variables and lists
            List<double> WAngle = new List<double>();
            // The angle between this node's normal and each neighbour's normal; neighbours are in
            // sorted member order.
            Vector3d vecA = centerNode.n;

            //Loops over all of the adjacent nodes, computes the normal angle between the normal vector of the center node compared to the
            //normal vector of the adjacent node.
            for (int i = 0; i < adjacetNodes.Count(); i++)
            {
                Vector3d vecB = adjacetNodes[i].n;
                double angle = Vector3d.VectorAngle(vecA, vecB);
                double angleDegrees = ConvertToDegrees(angle);

                WAngle.Add(angleDegrees);
            }
            return WAngle;
        }

        //Determines if the vectorangles of two node are identical taking a tolerance into perspective.
        public static bool AreEqual(List<double> list, List<double> listTest, double tolerance)
        {
            //Makes sure the number of adjacent nodes on the two nodes compared are the same.Then loops the funciton equalLists on each of the shiftslists after as many shifts as there are numbers in the other list.
            if (list.Count() == listTest.Count())
            {
                for (int i = 0; i < listTest.Count(); i++)
                {
                    // Tries every cyclic start of listTest; reversed order is not tried.
                    List<double> shiftList = Rotate(listTest, i);
                    bool equalLists = AnglerUtils.equalLists(list, shiftList, tolerance);
                    if (equalLists)
                    {
                        return (true);
                    }
                }
            }
            return (false);
        }

        //Takes to lists of double uses the tolerance to determine if the nodes are identical.
        public static bool equalLists(List<double> list, List<double> listTest, double tolerance)
        {
            //Variable matching list that should equal list siza if lists are identical
            int matchingList = 0;
            //Nested loop that calculates tolerance for every single number in list and then includes matchingList+=1 of they are within range.
            for (int i = 0; i < list.Count(); i++)
            {
                // The window is centred on list[i], with a total width of tolerance. Example: 90
                // with tolerance 2 accepts 89..91.
                double min = list[i] - tolerance / 2;
                double max = list[i] + tolerance / 2;
                if (listTest[i] >= min && listTest[i] <= max)
                {
                    matchingList++;
                }
                
            }
            //If the two list are within tolerance returns true.
            if (matchingList == list.Count()) {
                return (true);
            }
            //Returns false.
            return (false);
        }

        //Shifts as many times as the second number, just call funciton Rotate(list,2) to shift twice.
        public static List<double> Rotate(List<double> list, int i)
        {
            // Cyclic left shift. Example: [a,b,c] rotated by 1 gives [b,c,a].
            return list.Skip(i).Concat(list.Take(i)).ToList();
        }
    }
}

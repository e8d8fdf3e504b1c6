using System;

namespace ElleVan
{
    /// <summary>
    /// Base of everything on the screen: position, motion from the previous frame and the
    /// squared distance to the ship that vectorGen works out.
    /// </summary>
    class FlyingObject : IComparable
    {
        //set by Player1 before each sort: 1 for the targets, 0 for the close calls
        public static int defcon;

        public int x, y, vx, vy, dx, dy, ndx, ndy;
        public int distance, boundingsize, value;
        public double angle;
        public string ObjType;
        public bool destroyable, isTarget;

        //sorting puts the smallest distance first, so the closest object is at index 0
        public int CompareTo(object obj)
        {
            return distance.CompareTo(((FlyingObject)obj).distance);
        }
    }
}

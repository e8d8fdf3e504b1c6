using System;

namespace ElleVan
{
    class Mathematicus
    {
        //calculates the displacement and speed vector for entities based on their last and current position on screen
        //returns a flag if the new objects are a target for shooting
        public static bool vectorGen(FlyingObject newObject,FlyingObject oldObject, int ship_x, int ship_y, bool isTarget)
        {
            // Jumps of 200 or more in x, or 100 or more in y, between two frames are taken as a
            // wrap across the screen edge, not as motion.
            int warpx = 200;
            int warpy = 100;

            int ndx, ndy;
            int dx = newObject.x - oldObject.x;
            int dy = newObject.y - oldObject.y;

            //this is not very flexible, but adequate for this problem
            //if displacement < X and Y, then a new vector is calculated
            //otherwise the object is assumed to have wrapped around the screen
            if ((Math.Abs(dx) < warpx) && (Math.Abs(dy) < warpy))
            {
                // vx,vy is the position one frame ahead, assuming the same displacement; e.g.
                // x=100 with dx=3 gives vx=103.
                newObject.vx = newObject.x + dx;
                newObject.vy = newObject.y + dy;
                newObject.dx = dx;
                newObject.dy = dy;
                // Speed is the length of the displacement, rounded to a short; dx=3, dy=4 gives 5.
                newObject.value = Convert.ToInt16(Math.Sqrt(Math.Pow(newObject.dx, 2) + Math.Pow(newObject.dy, 2)));
                newObject.angle = calcAngle(newObject.x,newObject.y,newObject.dx,newObject.dy);
            }
            else
            {
                //where displacement between two frames would be too big, we can reuse
                //the last vector found for the object
                dx = oldObject.dx;
                // After a wrap the stale displacement is reused, so distx/disty below hold the old
                // motion, not the jump.
                dy = oldObject.dy;

                newObject.dx = dx;
                newObject.dy = dy;
                newObject.vx = oldObject.vx;
                newObject.vy = oldObject.vy;
                newObject.value = oldObject.value;
                newObject.angle = oldObject.angle;
            }

            //calculates the distance of this object from the ship
            int distx, disty,dist;
            bool from_enemy=false;

            if (newObject.ObjType=="SHOT")
            {
                // The casts hold only while ObjType "SHOT" is set on Shot instances; the old
                // object must be a Shot too.
                Shot newShot = (Shot)newObject;
                Shot oldShot = (Shot)oldObject;
                // Whether a shot is an enemy shot is carried over from the previous frame, since
                // one frame alone does not show it.
                newShot.from_enemy = oldShot.from_enemy;
                from_enemy = newShot.from_enemy;
            }

            // Keep the frame displacement before dx/dy are reused for the distance below; the
            // return value depends on it.
            distx = dx;
            disty = dy;
    
            //the distance is only needed for targets and enemy shots
            if (!((!isTarget) && ((newObject.ObjType!="SHOT") || (!from_enemy)))) 
            {
                // Distance is measured from where the object will be 10 frames ahead and folded
                // onto the 1024-wide wrapping screen, so the value lies in -512..511.
                dx = newObject.x + (newObject.dx * 10) - ship_x;
                while (dx < -512) dx+=1024;
                while (dx > 511) dx-=1024;

                newObject.ndx = dx;

                // Same fold for y on the 768-high screen, giving -384..383; e.g. a raw -500
                // becomes 268.
                dy = newObject.y + (newObject.dy * 10) - ship_y;
                while (dy < -384) dy += 768;
                while (dy > 383) dy -= 768;

                newObject.ndy = dy;

                // Squared distance, so no square root is needed; the collision size below is
                // subtracted in the same squared units.
                dist = dx * dx + dy * dy;

                if (newObject.ObjType == "ASTEROID")
                {
                    //distance metric from ship to target
                    //collision size of ship is 16x16 64(4x4)
                    //collision size of big asteroids is 40x40 = 1600(10x10)
                    //collision size of medium asteroids is 20x20 = 400(5x5)
                    //collision size of small asteroids is 8x8 = 64(2x2)
                    Asteroid myrock = (Asteroid)(newObject);

                    // Only size factors 0, 15 and 14 are handled; any other value leaves dist and
                    // boundingsize unchanged.
                    switch (myrock.sf)
                    {
                        case 0: 
                            myrock.boundingsize=1600;
                            dist -= 1600;
                            break;
                        case 15: 
                            myrock.boundingsize=400;
                            dist -= 400;
                            break;
                        case 14: 
                            myrock.boundingsize=64;
                            dist -= 64;
                            break;
                    }
                }
                else if (newObject.ObjType == "UFO")
                {
                    UFO myufo = (UFO)(newObject);

                    switch (myufo.sf)
                    {
                        case 15:
                            myufo.boundingsize = 240;
                            dist -= 240;
                            break;
                        case 14:
                            myufo.boundingsize = 60;
                            dist -= 60;
                            break;
                    }

                }
                else
                {
                    // Everything that is neither rock nor saucer gets the ship's 16x16 collision
                    // size.
                    dist -= 64;
                    newObject.boundingsize = 64;
                }

                newObject.distance = dist;
            }

            //an object only stays a target if it moved between the two frames
            if ((Math.Abs(distx) > 0) ||(Math.Abs(disty) > 0))
            {
                // A still object (zero displacement) is never reported as a target, whatever
                // isTarget was.
                return isTarget;
            }
            else
            {
                return false;
            }
        }

        //calculates the angle from screen x,y coordinates and a displacement vector
        //the angle equals the asteroids direction and the angle to aim to
        //we neglect the transcend speed of the ship as its included with the asteroids speed
        //example: http://de.wikipedia.org/wiki/Winkelbeziehungen_und_-funktionen
        public static double calcAngle(int x, int y, int dx, int dy)
        {
            //we use the following vector to targets above the ship as default 
            double x1=0;
            // The reference vector points along +y; angles are measured against it.
            double y1=10;

            //displacement vector for the asteroid
            double x2 = dx;
            double y2 = dy;

            double val;

            //dotprodukt
            double xy = x1 * x2 + y1 * y2;

            //product of the vector lengths
            double d = Math.Sqrt(Math.Pow(x1,2) + Math.Pow(y1,2)) * Math.Sqrt(Math.Pow(x2,2) + Math.Pow(y2,2));

            //the Arcos of val in degree (0 to 360) is our aim
            val = xy / d;
            // A zero displacement makes d zero and val NaN, which Acos passes through as the
            // angle.
            val = Math.Acos(val);
            // Acos alone gives 0..180 degrees, rounded to one decimal; the sign of x2 extends it
            // to 0..360.
            val = Math.Round(val * 180 / Math.PI, 1);

            //correct the angle if the vector points to the left
            if (x2 < 0)
            {
                // e.g. dx=-10, dy=0 gives 90 from Acos and 270 after this step.
                val = 360 - val;
            }
            return val;
        }

        //we use this algorithm to detect collision between our vector object
        //and a hypothetic ship shot vector
        public static int intersectCircle(int cx,int cy,int radius,int x1,int y1, int x2,int y2, ref int sx, ref int sy)
        {
            int a, b;
            a = x2 - x1;
            b = y2 - y1;

            // Solving |P1 + t(P2-P1) - C| = radius as A t^2 + B t + C = 0; the return value is the
            // number of real roots.
            double A = a * a + b * b;
            double B = 2 * (a * (x1 - cx) + b * (y1 - cy));
            double C = (x1 - cx) * (x1 - cx) + (y1 - cy) * (y1 - cy) - radius * radius;
            double Det = B * B - 4 * A * C;
            double t;
            // A near zero means both points coincide and there is no line to test.
            if ((A <= 0.0000001) || (Det < 0))
            {
                // No real solutions.
                return 0;
            }
            else if (Det == 0)
            {
                // One solution.
                t = -B / (2 * A);
                // The t values are worked out but only the count of crossings is returned; sx and
                // sy are never written.
                return 1;
            }
            else
            {
                // Two solutions.
                t = (-B + Math.Sqrt(Det)) / (2 * A);
                t = (-B - Math.Sqrt(Det)) / (2 * A);
                return 2;
            }
        }

        //http://en.wikipedia.org/wiki/Line-line_intersection#Given_two_points_on_each_line
        //calculates the intersection point of two lines each defined by 2 points
        //the function always returns true
        public static bool intersectLines(float x0,float y0, float x1,float y1, float x2, float y2, float x3, float y3,ref float xi, ref float yi)
        {
            float a,b;
            // A vertical line divides by zero in float and yields infinity, not an exception.
            a = (y1 - y0) / (x1 - x0);
            b = (y3 - y2) / (x3 - x2);

            // Caps large slopes of either sign, so a vertical line stays finite.
            if (a > 10000000000) a = 10000000000;
            if (b > 10000000000) b = 10000000000;
            if (a < -10000000000) a = -10000000000;
            if (b < -10000000000) b = -10000000000;

            float d,e;
            d = y0 - a * x0;
            e = y2 - b * x2;

            // Parallel lines give a zero divisor and an infinite or NaN result, yet true is still
            // returned.
            xi = (d - e) / (b - a);
            yi = a * (e - d) / (a - b) + d;
            return true;
        }
    }
}

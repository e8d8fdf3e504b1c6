/*
 * Player ship: set stores its position and marks it destroyable but never a shooting target.
 */
namespace ElleVan
{
    class Ship : FlyingObject
    {
        public int gun_dx, gun_dy;
        public void set(int x,int y)
        {
            this.x = x;
            this.y = y;
            this.ObjType = "SHIP";
            this.destroyable = true;
            this.isTarget = false;
        }
    }
}

/*
 * Saucer object whose set stores position and size factor sf and always marks it a target;
 * vectorGen sizes sf 15 and 14.
 */
namespace ElleVan
{
    class UFO : FlyingObject
    {
        //size factor
        public int sf;

        public void set(int x, int y, int sf)
        {
            this.x = x;
            this.y = y;
            this.sf = sf;
            
            this.ObjType = "UFO";
            this.destroyable = true;
            isTarget = true;
        }
    }
}

/*
 * Holds one rock's position, type and sf; set fills them in and marks the rock as a destroyable
 * target.
 */
namespace ElleVan
{
    class Asteroid : FlyingObject
    {
        //shape 1 to 4 and size factor (0 big, 15 medium, 14 small)
        public int type, sf;

        /// <summary>
        /// Until set runs, ObjType stays null and destroyable and isTarget stay false.
        /// </summary>
        public void set(int x, int y, int type, int sf)
        {
            this.x = x;
            this.y = y;
            this.type = type;
            this.sf = sf;

            this.ObjType = "ASTEROID";
            this.destroyable = true;
            isTarget = true;
        }
    }
}

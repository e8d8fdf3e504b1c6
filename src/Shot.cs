namespace ElleVan
{
    class Shot : FlyingObject
    {
        //true when the shot came from the saucer
        public bool from_enemy;

        public void set(int x, int y)
        {
            this.x = x;
            this.y = y;

            this.ObjType = "SHOT";
            isTarget = false;
        }
    }
}

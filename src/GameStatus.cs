/*
 * Keeps the objects seen in the current frame next to those of the frame before. clear() shifts
 * the current counts, positions, ship, saucer, asteroid and shot references into the *_old fields.
 * It then gives the current side fresh empty objects and zero counts, so filling in a new frame
 * never alters the old one. targets and flyingObjects have no old copy and are only emptied.
 */
namespace ElleVan
{
    class GameStatus
    {
        //game status variables for frames f and f-1
        public bool ship_present;
        public int ship_x, ship_y, ship_dx, ship_dy;
        public int ship_old_x, ship_old_y, ship_old_dx, ship_old_dy;
        public bool saucer_present;
        public int saucer_x, saucer_y, saucer_size;
        public int saucer_old_x, saucer_old_y, saucer_old_size;

        public int nasteroids, nasteroids_old;
        public int nshots, nshots_old;

        public UFO saucer, saucer_old;
        public Ship ship, ship_old;
        public Asteroid[] asteroids = new Asteroid[100];
        public Asteroid[] asteroids_old = new Asteroid[100];
        public Shot[] shots = new Shot[10];
        public Shot[] shots_old = new Shot[10];

        public FlyingObject[] flyingObjects = new FlyingObject[255]; //ueberobjekt
        public FlyingObject[] targets = new FlyingObject[255]; //aktuelle targets
        public int nTargets; //anzahl aktueller targets
        public int nFlyingObjects; //anzahl aktueller fliegender objekte

        //clears the ObjArrays and stores the current info into the "old"-arrays
        public void clear()
        {
            nshots_old = nshots;
            nasteroids_old = nasteroids;

            nTargets = 0; //anzahl aktueller targets

            // Presence flags have no old copy; they just reset until the new frame sets them.
            ship_present = false;
            saucer_present = false;

            nasteroids = 0;
            nshots = 0;
            nFlyingObjects = 0; //anzahl aktueller fliegender objekte

            for (int i = 0; i < 255; i++) targets[i] = null; //aktuelle targets
            for (int i = 0; i < 255; i++) flyingObjects[i] = null; //ueberobjekt
            // The old arrays take the references and new objects are allocated next, so the two
            // frames never share an Asteroid or Shot instance.
            for (int i = 0; i < 100; i++) asteroids_old[i] = asteroids[i];
            for (int i = 0; i < 10; i++) shots_old[i] = shots[i];

            for (int i = 0; i < 100; i++) asteroids[i] = new Asteroid();
            for (int i = 0; i < 10; i++) shots[i] = new Shot();

            saucer_old_x = saucer_x;
            saucer_old_y = saucer_y;
            saucer_old_size = saucer_size;
            saucer_old = saucer;
            // Until a new frame fills it in, the current side reads a saucer of size 0 at 0,0.
            saucer_x = 0;
            saucer_y = 0;
            saucer_size = 0;
            saucer = new UFO();

            ship_old_x = ship_x;
            ship_old_y = ship_y;
            ship_old_dx = ship_dx;
            ship_old_dy = ship_dy;
            ship_old = ship;
            ship_x = 0;
            ship_y = 0;
            ship_dx = 0;
            ship_dy = 0;
            ship = new Ship();
        }
    }
}

using System;
using System.Linq;
using System.Drawing;
using System.Threading;

//public class Player1 is the player that plays the game
namespace ElleVan
{
    /// <summary>
    /// Each pass of Run sends the keys chosen in the previous pass, reads one frame, rebuilds the
    /// game state from it and picks new keys.
    /// </summary>
    public class Player1
    {
        //private Connection connection is the connection with the network
        private Connection connection;

        //private string name is the player's name
        private string name;

        //private Graphics myG is object to draw the vector to and from
        private Graphics myG;

        //private VectorMachine vm is the object to read the vectorarray
        private VectorMachine vm;

        //private GameStatus game is the GameStatus object to be used on the screen
        private GameStatus game;
        private bool doGraphics;
        private bool doVectors;
        private bool doText;
        private Form1 myF;
        private bool doKeys;
        private bool doTarget;

        public Player1()
        {
            // This constructor makes its own Connection.
            connection = new Connection();
            name = "Player1";
            doGraphics = false;
            doVectors = false;
            doText = false;
            doKeys = true;
        }

        public Player1(Connection connection)
        {
            this.connection = connection;
            name = "Player1";
            doGraphics = false;
            doVectors = false;
            doText = false;
            doKeys = true;
        }

        public Player1(Connection connection, string name)
        {
            this.connection = connection;
            this.name = name;
            doGraphics = false;
            doVectors = false;
            doText = false;
            doKeys = true;
        }

        public Player1(Connection connection, string name, Graphics g)
        {
            this.connection = connection;
            this.name = name;
            myG = g;
            doGraphics = true;
            doVectors = false;
            doText = false;
            doKeys = true;
        }

        public Player1(Connection connection, string name, Graphics g, Form1 f)
        {
            this.connection = connection;
            this.name = name;
            myG = g;
            myF = f;
            // With a form, all five flags come from it. The other constructors leave doTarget
            // false and set the rest themselves.
            myF.actBooleans(ref doGraphics, ref doVectors, ref doText, ref doKeys, ref doTarget);
            myF.addText("Player created!");
        }

        //void Run() is the running point of the Player1 class
        internal void Run()
        {

            //Declare FramePacket frame
            FramePacket frame = new FramePacket();

            //Declare KeysPacket keys
            KeysPacket keys = new KeysPacket();

            //GameStatus to be defined
            game = new GameStatus();

            //Declare FlyingObject[] hot, closeCall
            FlyingObject[] hot, closeCall;

            //Declare char lastFrame
            char lastFrame = '\0';

            //Declare int iteration
            int iteration = 0;

            //Clear keys
            keys.clear();

            //Forever loop
            while (true)
            {

                //Thread.Sleep(1)
                Thread.Sleep(1);

                //Increment iterator;
                iteration++;

                //Increment ping
                keys.ping++;

                //if ping is 255, then clear ping
                if (keys.ping > 255)
                    keys.ping = (char)0;

                //Send data to the other string
                connection.SendPacket(keys, name);

                //Receive the data from the other string
                frame = connection.ReceivePacket();

                //If the frame is null, then continue the loop
                if (frame == null) continue;

                if (doText)
                {
                    myF.actText(Convert.ToByte(frame.frameno).ToString());
                }

                //Declare byte expectedFrame equal to lastFrame + 1, so 255 wraps to 0 as the frame number does
                byte expectedFrame = (byte)(lastFrame + 1);
                // lastFrame moves to the expected frame number before the check. On a mismatch it is
                // reset to the received number, so a skip is reported once, not on every later
                // frame. The byte cast wraps 255 + 1 to 0.
                lastFrame = (char)expectedFrame;

                //if frame number is not lastFrame + 1 or ping is not the same as the one sent, then declare problem
                if (frame.frameno != expectedFrame || frame.ping != keys.ping)
                {
                    // A mismatch in either the frame number or the echoed ping is logged.
                    if (doText)
                    {
                        // The figures are the ping lag and the frame gap, both counted in bytes as
                        // the numbers wrap; expecting 5 and receiving 7, or 255 and receiving 1,
                        // prints a gap of 2.
                        myF.actText(Convert.ToByte(frame.frameno).ToString(), ((byte)(keys.ping - frame.ping)).ToString(), ((byte)(frame.frameno - lastFrame)).ToString());

                    }

                    //lastFrame is frame number
                    lastFrame = frame.frameno;
                }
                if (myF != null)
                {
                    // Flags are re-read every frame, so toggles on the form take effect from the
                    // next frame.
                    myF.actBooleans(ref doGraphics, ref doVectors, ref doText, ref doKeys, ref doTarget);
                }

                //if frame is not 0, then do inner
                if (frame != null)
                {

                    //declaration of the loop iterators
                    int i, j;

                    //if the frame shows the game is over, then stop, also print all exceptions.
                    if (frame.GameOver)
                    {
                        if (doText)
                        {
                            myF.addText("Game over");
                        }
                        Exception exp = frame.Exception;
                        if (exp != null)
                        {
                            if (doText)
                            {
                                myF.addText("Exception(s) caught:");
                            }
                            for (; exp != null; exp = exp.InnerException)
                            {
                                if (doText)
                                {
                                    myF.addText("Exception-Message:" + exp.Message);
                                }

                            }
                        }
                        // Game over is the only way out of the loop. With text output on, every
                        // exception in the inner chain is printed first.
                        return;
                    }

                    //Clean keys
                    keys.clear();

                    //if graphics is activated, then draw lines from vectorram, else dont draw them
                    if (doGraphics)
                    {
                        if (myG != null)
                        {
                            // The VectorMachine is created once, on the first drawn frame that has
                            // a Graphics object, and reused after that.
                            if (vm == null) vm = new VectorMachine(myG);

                        }
                        // The raw vector memory is drawn before it is interpreted.
                        vm.drawArray(myG, frame.vectorram2);
                    }

                    //InterpretScreen
                    InterpretScreen(frame, game);

                    //Declare closestTargetDistance,
                    int closestTargetDistance = Int32.MaxValue,
                    //Declare closestTargetDX and closestTargetDy
                        closestTargetDX = 0,
                        closestTargetDY = 0;

                    //declaration of the turning score
                    double turnScore;

                    if (game.ship_present)
                    {
                        // Without a visible ship or any target, no key is set, and the cleared
                        // keys are sent at the top of the next iteration.
                        if (game.nTargets > 0)
                        {
                            // Copying into arrays sized to the counts keeps slots past the counts
                            // out of the sort and leaves the order in game untouched.
                            hot = new FlyingObject[game.nTargets];
                            for (i = 0; i < game.nTargets; i++)
                            {
                                hot[i] = game.targets[i];

                            }

                            closeCall = new FlyingObject[game.nFlyingObjects];
                            for (i = 0; i < game.nFlyingObjects; i++)
                            {
                                closeCall[i] = game.flyingObjects[i];

                            }

                            //sorting the hot and closeCall arrays
                            FlyingObject.defcon = 1;
                            Array.Sort(hot);
                            FlyingObject.defcon = 0;
                            Array.Sort(closeCall);

                            if (hot[0] != null)
                            {
                                // After sorting, hot[0] is the target the ship turns toward and
                                // measures range to.
                                closestTargetDY = hot[0].ndy;
                                closestTargetDX = hot[0].ndx;
                                //set smallest distance to the distance of the first target
                                closestTargetDistance = hot[0].distance;

                                //If target-drawings are enabled, draw the target

                                if (doTarget)
                                {
                                    if (doGraphics)
                                    {
                                        vm.DrawCircle(myG, Color.Orange, hot[0].x, hot[0].y, 46, 46);
                                    }

                                }

                                for (j = 0; j < game.nFlyingObjects; j++)
                                {
                                    // Objects under 6400 are circled, and those under 900 trigger
                                    // hyperspace. A distance of 0 never triggers a jump.
                                    if (closeCall[j].distance < 6400)
                                    {
                                        if (doTarget)
                                        {
                                            if (doGraphics)
                                            {
                                                vm.DrawCircle(myG, Color.Yellow, closeCall[j].x, closeCall[j].y, 40, 40);
                                            }
                                        }
                                        if (closeCall[j].distance < 900 && closeCall[j].distance > 0)
                                        {
                                            if (doKeys) keys.hyperspace(true);
                                        }
                                    }
                                    if (closeCall[j].ObjType == "SHOT")
                                    {
                                        if (doTarget)
                                        {
                                            if (doGraphics)
                                            {
                                                vm.DrawCircle(myG, Color.Yellow, closeCall[j].x, closeCall[j].y, 40, 40);
                                            }
                                        }
                                        if (closeCall[j].distance < 1225 && closeCall[j].distance > 0)
                                        {
                                            if (doKeys) keys.hyperspace(true);
                                        }
                                    }
                                }

                                //cross product of the ship's direction and the direction to the closest target
                                turnScore = game.ship_dx * closestTargetDY - game.ship_dy * closestTargetDX;

                                //if turnScore is postive, then turn left, else turn right
                                if (turnScore > 0)
                                {
                                    // The sign of the cross product picks the turn. Heading (1, 0)
                                    // and target direction (0, 1) give 1·1 − 0·0 = 1, so the ship
                                    // turns left.
                                    if (doKeys) keys.left(true);
                                }
                                else
                                {
                                    // A score of 0, with the target straight ahead or behind, also
                                    // turns right.
                                    if (doKeys) keys.right(true);
                                }

                                //if the player's iterator is on a multiple of 2
                                if (iteration % 2 == 0)
                                {
                                    //If the target is within range or is the saucer, then fire.
                                    if (closestTargetDistance < 160000 || hot[0].ObjType == "UFO")
                                    {
                                        // Fire is set only on even iterations, and keys are
                                        // cleared every frame, so the fire key is pressed and
                                        // released on alternate frames. The saucer is fired at
                                        // from any range, other targets only below 160000.
                                        if (doKeys) keys.fire(true);
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        //void InterpretScreen(FramePacket packet, GameStatus game)
        //that takes data received in a packet of information and updates the GameStatus game according to the information
        private void InterpretScreen(FramePacket packet, GameStatus game)
        {
            //declare ushort array vector with the reference of the vectorram inside the packet
            ushort[] vector = packet.vectorram2;

            //variable declaration
            int temporaryDX = 0, temporaryDY = 0;

            //variable declaration
            int beamScale = 0, beamX = 0, brightness = 0,
            beamY = 0, vectorX = 0, vectorY = 0,
            minY = 0, maxY = 0, minX = 0, maxX = 0, shipVectors = 0;

            //game clear for good started
            game.clear();
            // Unless byte 1 of the raw vector memory holds one of these two values, nothing is
            // parsed and game stays as clear() left it.
            if (packet.vectorram[1] != 0xe0 && packet.vectorram[1] != 0xe2) return;
            int iterator = 1;

            //Main screenloop
            while (iterator < 513)
            {

                //Variable declaration
                int opcode = vector[iterator] >> 12;

                //Main game screen switch
                switch (opcode)
                {
                    case 10:
                        // A position pair: y comes from the low 10 bits of the first word, x from
                        // the low 10 bits of the second, and size from its top four bits. These
                        // stay in force for every following draw word until the next pair.
                        beamY = vector[iterator] & 0x3ff;
                        beamX = vector[iterator + 1] & 0x3ff;
                        beamScale = vector[iterator + 1] >> 12;
                        break;
                    case 11:
                        // Opcode 11 ends parsing: after the motion step it returns, so no later
                        // word is read. Asteroids are paired with the previous frame by index, and
                        // only when the count is unchanged and type and sf both match. Otherwise
                        // they get no velocity and cannot become targets this frame.
                        var i = 0;
                        if (game.nasteroids > 0)
                        {
                            if (game.nasteroids == game.nasteroids_old)
                            {
                                for (; i < game.nasteroids; i++)
                                {
                                    if (game.asteroids[i].type == game.asteroids_old[i].type && game.asteroids[i].sf == game.asteroids_old[i].sf)
                                    {
                                        if (Mathematicus.vectorGen(game.asteroids[i], game.asteroids_old[i], game.ship_x, game.ship_y, true))
                                        {
                                            // Only asteroids for which vectorGen returns true
                                            // become targets.
                                            game.targets[game.nTargets++] = game.asteroids[i];
                                        }
                                        if (doGraphics && doVectors)
                                        {
                                            vm.drawDirectionVector(myG, Color.AliceBlue, game.asteroids[i].x, game.asteroids[i].y,
                                                game.asteroids[i].dx * 10, game.asteroids[i].dy * 10);
                                        }
                                    }
                                    // Every asteroid counts as a danger, whether or not it was
                                    // matched.
                                    game.flyingObjects[game.nFlyingObjects++] = game.asteroids[i];

                                }
                            }
                        }
                        if (game.nshots > 0)
                        {
                            for (int j = 0; j < game.nshots; j++)
                            {
                                bool matched = false;
                                game.shots[j].from_enemy = false;
                                for (int k = 0; k < game.nshots_old; k++)
                                {
                                    if (game.shots_old[k] != null)
                                    {
                                        if (game.shots[j].x > game.shots_old[k].x)
                                        {
                                            maxX = game.shots[j].x;
                                            minX = game.shots_old[k].x;
                                        }
                                        else
                                        {
                                            maxX = game.shots_old[k].x;
                                            minX = game.shots[j].x;
                                        }
                                        if (game.shots[j].y > game.shots_old[k].y)
                                        {
                                            maxY = game.shots[j].y;
                                            minY = game.shots_old[k].y;
                                        }
                                        else
                                        {
                                            maxY = game.shots_old[k].y;
                                            minY = game.shots[j].y;
                                        }
                                        // A shot is the same as an old one when both axes differ
                                        // by at most 10. For example, new (100, 50) and old (94,
                                        // 58) match, since 6 and 8 are within 10.
                                        if (maxX - minX <= 10 && maxY - minY <= 10)
                                        {
                                            Mathematicus.vectorGen(game.shots[j], game.shots_old[k], game.ship_x, game.ship_y, false);
                                            matched = true;
                                            // Nulling the matched old shot keeps it from pairing
                                            // with a second new shot, and setting k to the
                                            // count ends the inner loop.
                                            game.shots_old[k] = null;
                                            k = game.nshots_old;
                                        }
                                    }
                                }
                                if (matched)
                                {
                                    if (doGraphics && doVectors) vm.drawDirectionVector(myG, Color.AliceBlue, game.shots[j].x, game.shots[j].y,
                                        game.shots[j].dx * 10, game.shots[j].dy * 10);
                                }
                                else
                                {
                                    // A shot with no match in the previous frame is new. It is
                                    // marked as the saucer's when it lies within 40 of the saucer
                                    // on both axes; otherwise it is taken as the player's own.
                                    if (game.saucer_present)
                                    {
                                        if (game.shots[j].x > game.saucer_x)
                                        {
                                            maxX = game.shots[j].x;
                                            minX = game.saucer_x;
                                        }
                                        else
                                        {
                                            minX = game.shots[j].x;
                                            maxX = game.saucer_x;
                                        }
                                        if (game.shots[j].y > game.saucer_y)
                                        {
                                            maxY = game.shots[j].y;
                                            minY = game.saucer_y;
                                        }
                                        else
                                        {
                                            minY = game.shots[j].y;
                                            maxY = game.saucer_y;
                                        }
                                        if (maxX - minX <= 40 && maxY - minY <= 40)
                                        {
                                            game.shots[j].from_enemy = true;
                                        }
                                        else
                                        {
                                            game.shots[j].from_enemy = false;
                                        }
                                    }
                                    else
                                    {
                                        game.shots[j].from_enemy = false;
                                    }
                                }
                                // Only enemy shots go into flyingObjects, so the player's own
                                // shots never trigger a hyperspace jump.
                                if (game.shots[j].from_enemy)
                                {
                                    game.flyingObjects[game.nFlyingObjects++] = game.shots[j];
                                }
                            }
                        }
                        if (game.saucer_present)
                        {
                            // An old position of (0, 0) is read as no earlier sighting, so the
                            // saucer gets no velocity and cannot be a target in its first frame.
                            if (game.saucer_old_x != 0 || game.saucer_old_y != 0)
                            {
                                if (Mathematicus.vectorGen(game.saucer, game.saucer_old, game.ship_x, game.ship_y, true))
                                {
                                    game.targets[game.nTargets++] = game.saucer;
                                }
                                if (doGraphics && doVectors)
                                {
                                    vm.drawDirectionVector(myG, Color.AliceBlue, game.saucer.x, game.saucer.y,
                                        game.saucer.dx * 10, game.saucer.dy * 10);
                                }
                                game.flyingObjects[game.nFlyingObjects++] = game.saucer;
                            }
                        }
                        if (game.ship_present)
                        {
                            // The same (0, 0) rule applies to the ship: no motion or angle is
                            // worked out until it has an earlier position.
                            if (game.ship_old_x != 0 || game.ship_old_y != 0)
                            {
                                Mathematicus.vectorGen(game.ship, game.ship_old, game.ship_x, game.ship_y, false);
                                if (doGraphics && doVectors)
                                {
                                    vm.drawDirectionVector(myG, Color.AliceBlue, game.ship.x, game.ship.y,
                                        game.ship.dx * 10, game.ship.dy * 10);
                                }
                                // The angle is taken from the ship position and the heading found
                                // while parsing.
                                game.ship.angle = Mathematicus.calcAngle(game.ship_x, game.ship_y, game.ship_dx, game.ship_dy);
                                if (doText)
                                {
                                    myF.actAngle(game.ship.angle.ToString());
                                }
                            }

                        }
                        // Everything after this opcode in the vector memory is ignored.
                        return;
                    case 12:
                        // The low 12 bits pick what is drawn at the last position. The first four
                        // values give asteroid types 1 to 4, the fifth marks the saucer, and any
                        // other value is ignored.
                        int command = vector[iterator] & 0xfff;
                        switch (command)
                        {
                            case 2291:
                                game.asteroids[game.nasteroids++].set(beamX, beamY, 1, beamScale);
                                break;
                            case 2303:
                                game.asteroids[game.nasteroids++].set(beamX, beamY, 2, beamScale);
                                break;
                            case 2317:
                                game.asteroids[game.nasteroids++].set(beamX, beamY, 3, beamScale);
                                break;
                            case 2330:
                                game.asteroids[game.nasteroids++].set(beamX, beamY, 4, beamScale);
                                break;
                            case 2345:
                                game.saucer_present = true;
                                game.saucer_x = beamX;
                                game.saucer_y = beamY;
                                game.saucer_size = beamScale;
                                game.saucer.set(beamX, beamY, beamScale);
                                break;
                        }
                        break;
                    case 13:
                        // Opcodes 13 and 14 end parsing without reaching case 11, so this frame
                        // adds no targets or flying objects.
                        return;
                    case 14:
                        return;
                    case 15:
                        break;
                    default:
                        //Read the signed x and y of the vector
                        vectorX = vector[iterator] & 0x3ff;
                        // Bit 0x400 is a sign over a 10-bit magnitude, so low bits 0x405 read as
                        // -5, not as a two's-complement value.
                        if ((vector[iterator] & 0x400) != 0) vectorX = -vectorX;

                        vectorY = vector[iterator + 1] & 0x3ff;
                        if ((vector[iterator + 1] & 0x400) != 0) vectorY = -vectorY;

                        //read the upper bits of the second word
                        brightness = vector[iterator + 1] >> 12;

                        //if the vector has no length and full intensity, then it is a shot
                        if (vectorY == 0 && vectorX == 0 && brightness == 15)
                        {
                            // A zero-length vector whose second word has top nibble 15 is stored
                            // as a shot at the current position.
                            game.shots[game.nshots++].set(beamX, beamY);
                        }

                        //If the vector belongs to the ship, then read the ship's direction
                        if (opcode == 6 && brightness == 12 && vectorY != 0 && vectorX != 0)
                        {
                            // The ship is read from two consecutive opcode-6 vectors of brightness
                            // 12. The first is held in temporaryDX/DY, and the second gives the
                            // heading as their difference. Any other vector in between drops
                            // shipVectors from 1 back to 0. Once shipVectors is 2, later matches are
                            // ignored, so only the first such pair in a frame counts.
                            switch (shipVectors)
                            {

                                case 0:
                                    temporaryDX = vectorY;
                                    temporaryDY = vectorX;
                                    shipVectors++;
                                    break;
                                case 1:
                                    game.ship_present = true;
                                    game.ship_x = beamX;
                                    game.ship_y = beamY;
                                    // DX is built from the vectorY components and DY from vectorX.
                                    // Example: first vector (x 3, y 5) and second (x 1, y -2) give
                                    // ship_dx = 5 - (-2) = 7 and ship_dy = 3 - 1 = 2.
                                    game.ship_dx = temporaryDX - vectorY;
                                    game.ship_dy = temporaryDY - vectorX;
                                    game.ship.x = beamX;
                                    game.ship.y = beamY;
                                    game.ship.gun_dx = vectorY;
                                    game.ship.gun_dy = vectorX;
                                    shipVectors++;
                                    break;
                            }
                        }
                        else if (shipVectors == 1) shipVectors = 0;

                        break;
                }
                // Opcodes 0 to 10 take two words and the rest take one, so a position pair at
                // index 1 moves the next read to index 3. Words up to iterator + 1 are read while
                // iterator stays below 513, so vectorram2 must hold at least 514 words.
                if (opcode <= 10) iterator += 1;
                if (opcode != 14) iterator += 1;
            }
            return;
        }
    }
}

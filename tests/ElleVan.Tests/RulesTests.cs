/*
 * Tests the pieces the player is built from: motion, wrap folding and angle math in Mathematicus,
 * the bit layout of KeysPacket, FramePacket parsing, and VectorMachine drawing vector memory onto
 * a 640 by 480 bitmap.
 */
using System.Drawing;
using System.Linq;
using Xunit;

namespace ElleVan
{
    public class RulesTests
    {
        /// <summary>
        /// Sets the previous motion by hand, because vectorGen keeps the old object's dx when the
        /// position jumps by a wrap.
        /// </summary>
        private static Asteroid Rock(int x, int y, int dx, int dy)
        {
            Asteroid rock = new Asteroid();
            rock.set(x, y, 1, 0);
            rock.dx = dx;
            rock.dy = dy;
            return rock;
        }

        [Fact]
        public void VectorGenTakesAJumpAsAWrapAndFoldsTheDistance()
        {
            Asteroid old = Rock(1020, 880, 3, 0), rock = Rock(2, 880, 0, 0);
            Assert.True(Mathematicus.vectorGen(rock, old, 10, 140, true));
            //the jump of -1018 is a wrap: the last motion stays
            Assert.Equal(3, rock.dx);
            //10 frames ahead: x 32 - 10 = 22; y 880 - 140 = 740 folds to -28
            Assert.Equal(22, rock.ndx);
            Assert.Equal(-28, rock.ndy);
            // distance is the squared offset minus 40 squared: 484 + 784 - 1600 = -332, so a
            // negative value means closer than 40 units.
            Assert.Equal(22 * 22 + 28 * 28 - 1600, rock.distance);
        }

        [Fact]
        public void VectorGenMeasuresMotionAndNeverTargetsAStillObject()
        {
            Asteroid rock = Rock(103, 504, 0, 0);
            Assert.True(Mathematicus.vectorGen(rock, Rock(100, 500, 0, 0), 0, 0, true));
            // The step (3, 4) gives value 5, the length of that step, and vx 106, the x one step
            // further on.
            Assert.Equal(5, rock.value);
            Assert.Equal(106, rock.vx);
            // An object that did not move between frames is not targeted.
            Assert.False(Mathematicus.vectorGen(Rock(100, 500, 0, 0), Rock(100, 500, 0, 0), 0, 0, true));

            //a shot keeps whether it came from the saucer
            Shot oldShot = new Shot(), shot = new Shot();
            oldShot.set(50, 50);
            oldShot.from_enemy = true;
            shot.set(52, 50);
            // With the last argument false, vectorGen returns false here, yet still measures dx =
            // 2 and carries from_enemy over from the old shot.
            Assert.False(Mathematicus.vectorGen(shot, oldShot, 0, 0, false));
            Assert.True(shot.from_enemy);
            Assert.Equal(2, shot.dx);
        }

        [Fact]
        public void CalcAngleMeasuresClockwiseFromUp()
        {
            // The arguments are (x1, y1, x2, y2), and the angle is in degrees, with +y as 0 and +x
            // as 90.
            Assert.Equal(0, Mathematicus.calcAngle(0, 0, 0, 10));
            Assert.Equal(90, Mathematicus.calcAngle(0, 0, 10, 0));
            Assert.Equal(180, Mathematicus.calcAngle(0, 0, 0, -10));
            Assert.Equal(270, Mathematicus.calcAngle(0, 0, -10, 0));
        }

        [Fact]
        public void IntersectLinesMeetsAVerticalLineDrawnDownward()
        {
            float xi = 0, yi = 0;
            // A vertical segment has no finite slope; this checks it still meets the horizontal
            // line y = 5 at (0, 5).
            Assert.True(Mathematicus.intersectLines(0, 10, 0, 0, 0, 5, 10, 5, ref xi, ref yi));
            Assert.Equal(0, xi, 3);
            Assert.Equal(5, yi, 3);
        }

        [Fact]
        public void KeyBitsAndPacketLayout()
        {
            KeysPacket keys = new KeysPacket();
            keys.fire(true);
            keys.thrust(true);
            keys.hyperspace(true);
            keys.left(true);
            keys.ping = (char)200;
            // The packet is the six "ctmame" bytes, then the key byte (0x40 with left 16, thrust
            // 4, fire 2 and hyperspace 1, which is 87), then the ping byte.
            Assert.Equal(new byte[] { 99, 116, 109, 97, 109, 101, 0x40 | 16 | 4 | 2 | 1, 200 }, keys.ToByteArray());

            //left and right exclude each other
            keys.right(true);
            // Pressing right clears left, so 16 is replaced by 8 and the other bits stay.
            Assert.Equal(0x40 | 8 | 4 | 2 | 1, keys.keys);
            keys.fire(false);
            Assert.Equal(0x40 | 8 | 4 | 1, keys.keys);
            keys.clear();
            Assert.Equal(0x40, keys.keys);

            //a frame keeps every byte of its vector memory
            byte[] frame = Enumerable.Range(0, 1026).Select(i => (byte)(i * 7)).ToArray();
            Assert.Equal(frame, FramePacket.FromByteArray(frame).vectorram);
        }

        [Fact]
        public void DrawArrayLightsTheShipAndARock()
        {
            using (Bitmap screen = new Bitmap(640, 480))
            using (Graphics g = Graphics.FromImage(screen))
            {
                ushort[] memory = new ushort[513];
                ushort[] words = new[] { (ushort)0xe001 }.Concat(FakeServer.Ship(512, 512)).Concat(FakeServer.Rock(200, 300, 0)).Concat(new[] { (ushort)0xb000 }).ToArray();
                words.CopyTo(memory, 0);
                // The words are copied into a 513-word memory whose remaining words stay zero.
                new VectorMachine(g).drawArray(g, memory);

                //game (x, y) is at (x * 640 / 1024, (895 - y) * 480 / 768) on the picture
                Assert.True(Lit(screen, 320, 239, 6));
                Assert.True(Lit(screen, 125, 372, 14));
                Assert.False(Lit(screen, 500, 100, 20));
            }
        }

        /// <summary>
        /// True if any pixel in the square of side 2r + 1 centred on (x, y) is brighter than 0.3.
        /// </summary>
        private static bool Lit(Bitmap screen, int x, int y, int r)
        {
            for (int i = x - r; i <= x + r; i++)
                for (int j = y - r; j <= y + r; j++)
                    if (screen.GetPixel(i, j).GetBrightness() > 0.3) return true;
            return false;
        }
    }
}

// Stand-in for the arcade machine that the real game server runs: a plain world of rocks, a
// saucer, shots and the player's ship, moved one frame at a time and written out as vector
// memory in the layout that ElleVan reads. It is no copy of the arcade game: no score, no lives,
// no sound, and rocks do not split.
using System;
using System.Collections.Generic;

namespace ElleVan
{
    class World
    {
        //key bits of the keys packet
        private const int KeyHyperspace = 1, KeyFire = 2, KeyThrust = 4, KeyRight = 8, KeyLeft = 16;
        //JSRL addresses of the four rock shapes and the saucer
        private static readonly int[] RockShapes = { 0x8f3, 0x8ff, 0x90d, 0x91a };
        private const int SaucerShape = 0x929;
        //size scales: rocks big 0, medium 15, small 14; saucer big 15, small 14
        private static readonly int[] RockScales = { 0, 15, 14 };
        private static readonly double[] RockRadius = { 20, 10, 5 };
        private static readonly double[] RockSpeed = { 1, 1.6, 2.4 };

        class Thing
        {
            public double x, y, vx, vy;
            public int scale, shape, life;
        }

        private Random random = new Random();
        private List<Thing> rocks = new List<Thing>();
        private List<Thing> shots = new List<Thing>();
        private List<Thing> saucerShots = new List<Thing>();
        private Thing ship = new Thing();
        private Thing saucer;
        private double heading = Math.PI / 2;
        private int lastKeys, frame;

        public int RocksHit;

        public World()
        {
            ship.x = 512;
            ship.y = 512;
            NewWave();
        }

        //four rocks of each size, with random shapes, away from the ship
        private void NewWave()
        {
            for (int size = 0; size < 3; size++)
                for (int n = 0; n < 4; n++)
                {
                    Thing rock = new Thing();
                    do
                    {
                        rock.x = random.Next(1024);
                        rock.y = 128 + random.Next(768);
                    } while (Math.Abs(rock.x - ship.x) < 150 && Math.Abs(rock.y - ship.y) < 150);
                    double a = random.NextDouble() * 2 * Math.PI;
                    rock.vx = RockSpeed[size] * Math.Cos(a);
                    rock.vy = RockSpeed[size] * Math.Sin(a);
                    rock.scale = size;
                    rock.shape = random.Next(4);
                    rocks.Add(rock);
                }
        }

        //applies the keys and moves everything one frame
        public void Step(int keys)
        {
            frame++;
            if ((keys & KeyLeft) != 0) heading += Math.PI / 45;
            if ((keys & KeyRight) != 0) heading -= Math.PI / 45;
            if ((keys & KeyThrust) != 0)
            {
                ship.vx += 0.15 * Math.Cos(heading);
                ship.vy += 0.15 * Math.Sin(heading);
            }
            ship.vx *= 0.99;
            ship.vy *= 0.99;
            if ((keys & KeyHyperspace) != 0)
            {
                ship.x = random.Next(1024);
                ship.y = 128 + random.Next(768);
                ship.vx = ship.vy = 0;
            }
            //a shot is fired when the fire key goes down
            if ((keys & KeyFire) != 0 && (lastKeys & KeyFire) == 0 && shots.Count < 4)
                shots.Add(Launch(ship.x + 12 * Math.Cos(heading), ship.y + 12 * Math.Sin(heading), heading, ship.vx, ship.vy));
            lastKeys = keys;

            Move(ship);
            foreach (Thing rock in rocks) Move(rock);
            MoveShots(shots);
            MoveShots(saucerShots);

            for (int i = shots.Count - 1; i >= 0; i--)
            {
                Thing hit = rocks.Find(delegate(Thing rock)
                {
                    double r = RockRadius[rock.scale] + 4;
                    return Dist2(rock, shots[i]) < r * r;
                });
                if (hit == null) continue;
                rocks.Remove(hit);
                shots.RemoveAt(i);
                RocksHit++;
            }
            if (rocks.Count == 0) NewWave();

            StepSaucer();
        }

        //every five seconds a saucer crosses the screen, firing at the ship once a second
        private void StepSaucer()
        {
            if (saucer == null)
            {
                if (frame % 300 != 0) return;
                saucer = new Thing();
                saucer.scale = random.Next(2) == 0 ? 15 : 14;
                bool fromLeft = random.Next(2) == 0;
                saucer.x = fromLeft ? 0 : 1023;
                saucer.y = 200 + random.Next(600);
                saucer.vx = (fromLeft ? 1 : -1) * (saucer.scale == 15 ? 2 : 3);
                return;
            }
            saucer.x += saucer.vx;
            if (saucer.x < 0 || saucer.x > 1023)
            {
                saucer = null;
                return;
            }
            if (frame % 60 == 0 && saucerShots.Count < 2)
                saucerShots.Add(Launch(saucer.x, saucer.y, Math.Atan2(ship.y - saucer.y, ship.x - saucer.x), 0, 0));
        }

        private Thing Launch(double x, double y, double angle, double vx, double vy)
        {
            Thing shot = new Thing();
            shot.x = x;
            shot.y = y;
            shot.vx = vx + 8 * Math.Cos(angle);
            shot.vy = vy + 8 * Math.Sin(angle);
            shot.life = 60;
            return shot;
        }

        private void MoveShots(List<Thing> list)
        {
            foreach (Thing shot in list) Move(shot);
            list.RemoveAll(delegate(Thing shot) { return --shot.life <= 0; });
        }

        //moves and wraps round the screen: x 0..1023, y 128..895
        private static void Move(Thing thing)
        {
            thing.x = ((thing.x + thing.vx) % 1024 + 1024) % 1024;
            thing.y = ((thing.y + thing.vy - 128) % 768 + 768) % 768 + 128;
        }

        private static double Dist2(Thing a, Thing b)
        {
            return (a.x - b.x) * (a.x - b.x) + (a.y - b.y) * (a.y - b.y);
        }

        //writes the world as 512 words of vector memory
        public ushort[] ToVectorMemory()
        {
            List<ushort> words = new List<ushort>();
            words.Add(0xe001);
            foreach (Thing rock in rocks)
            {
                Labs(words, rock.x, rock.y, RockScales[rock.scale]);
                words.Add((ushort)(0xc000 | RockShapes[rock.shape]));
            }
            if (saucer != null)
            {
                Labs(words, saucer.x, saucer.y, saucer.scale);
                words.Add(0xc000 | SaucerShape);
            }
            foreach (Thing shot in shots) Dot(words, shot);
            foreach (Thing shot in saucerShots) Dot(words, shot);

            //the ship: an unlit move to one rear corner, then the nose, the other rear corner and back,
            //so that the first two outline vectors differ by the heading
            double cos = Math.Cos(heading), sin = Math.Sin(heading);
            double[] corners = { -6 * cos + 6 * sin, -6 * sin - 6 * cos, 10 * cos, 10 * sin, -6 * cos - 6 * sin, -6 * sin + 6 * cos };
            Labs(words, ship.x, ship.y, 0);
            Vctr(words, 6, corners[0], corners[1], 0);
            for (int i = 0; i < 3; i++)
            {
                int next = (i + 1) % 3;
                Vctr(words, 6, corners[2 * next] - corners[2 * i], corners[2 * next + 1] - corners[2 * i + 1], 12);
            }
            words.Add(0xb000);

            ushort[] memory = new ushort[512];
            words.CopyTo(0, memory, 0, Math.Min(words.Count, 511));
            if (words.Count > 511) memory[511] = 0xb000;
            return memory;
        }

        private static void Labs(List<ushort> words, double x, double y, int scale)
        {
            words.Add((ushort)(0xa000 | ((int)y & 0x3ff)));
            words.Add((ushort)((scale << 12) | ((int)x & 0x3ff)));
        }

        private static void Dot(List<ushort> words, Thing shot)
        {
            Labs(words, shot.x, shot.y, 0);
            words.Add(0x7000);
            words.Add(0xf000);
        }

        //a vector of dx, dy game units; at scale 0 an opcode-6 vector is drawn at 1/8 of its
        //length, and neither part is ever zero
        private static void Vctr(List<ushort> words, int opcode, double dx, double dy, int brightness)
        {
            int ix = (int)Math.Round(dx * 8), iy = (int)Math.Round(dy * 8);
            if (ix == 0) ix = 1;
            if (iy == 0) iy = 1;
            words.Add((ushort)((opcode << 12) | (iy < 0 ? 0x400 : 0) | Math.Min(Math.Abs(iy), 0x3ff)));
            words.Add((ushort)((brightness << 12) | (ix < 0 ? 0x400 : 0) | Math.Min(Math.Abs(ix), 0x3ff)));
        }
    }
}

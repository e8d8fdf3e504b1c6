/*
 * Runs Player1 and Form1 against a FakeServer connection and checks three things: the packets the
 * player sends, the log and frame label it keeps, and the keys it chooses from frames built out of
 * vector words. Each test opens a FakeServer in a using block and starts the player, either
 * directly or through Play with a form and a bitmap. KeysFor sends a frame and returns the key
 * byte the player answers with. Each run is ended by sending "game over" and joining the player
 * thread within two seconds.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace ElleVan
{
    public class PlayerTests
    {
        /// <summary>
        /// Bit values in the key byte of a keys packet; that byte also carries 0x40, so 0x40 alone
        /// means no key is pressed.
        /// </summary>
        private const int Hyperspace = 1, Fire = 2, Right = 8, Left = 16;

        [Fact]
        public void WindowStartsPlayerAndDisconnectsWhenRunEnds()
        {
            using (FakeServer server = new FakeServer())
            {
                Form1 form = new Form1(server.Connection);
                form.Show();
                FakeServer.Pump();
                // Showing the form starts the player, which first sends a keys packet and then a
                // name packet carrying the name the form passes.
                Assert.Equal("ctmame", Encoding.ASCII.GetString(server.Receive(), 0, 6));
                Assert.StartsWith("ctnameElleVan\0", Encoding.UTF8.GetString(server.Receive()));

                server.SendText("game over\r\n");
                Assert.Equal("Game over", FakeServer.Log(form).Last());
                // Once "game over" is read, the connection is disposed, so a later send throws
                // instead of writing.
                Assert.Throws<ObjectDisposedException>(() => server.Connection.SendPacket(new KeysPacket(), "ElleVan"));
                form.Close();
            }
        }

        [Fact]
        public void SendsKeysWithNewPingAndNameUntilFirstFrame()
        {
            using (FakeServer server = new FakeServer())
            {
                Thread thread = FakeServer.Start(new Player1(server.Connection, "Tester"));
                byte[] keys = server.Receive();
                byte[] name = server.Receive();
                byte[] next = server.Receive();
                // The key byte is 0x40 with no key bits, because no frame has arrived to decide
                // on.
                Assert.Equal(new byte[] { (byte)'c', (byte)'t', (byte)'m', (byte)'a', (byte)'m', (byte)'e', 0x40 }, keys.Take(7).ToArray());
                // 38 bytes are the 6-byte "ctname" header plus a 32-byte name field, here "Tester"
                // followed by 26 zero bytes.
                Assert.Equal(38, name.Length);
                Assert.Equal("ctnameTester" + new string('\0', 26), Encoding.UTF8.GetString(name));
                // The ping byte at index 7 goes up by one for each keys packet sent, wrapping as a
                // byte.
                Assert.Equal((byte)(keys[7] + 1), next[7]);

                server.KeysFor(1);
                // After the first frame only 8-byte keys packets come, so the name packet is no
                // longer resent.
                for (int i = 0; i < 5; i++) Assert.Equal(8, server.Receive().Length);

                server.SendText("game over\r\n");
                Assert.True(thread.Join(2000));
            }
        }

        [Fact]
        public void LogsSkippedFramesWithTheGapAndWrapsAt256()
        {
            using (FakeServer server = new FakeServer())
            {
                Form1 form = FakeServer.Form(server.Connection);
                Thread thread = server.Play(form, new Bitmap(640, 480));
                // Frame 4 after 2 skips one frame, 0 after 255 is the wrap with no gap, and 1
                // after 254 skips 255 and 0, a gap of 2.
                foreach (int frameNo in new[] { 1, 2, 4, 255, 0, 254 }) server.KeysFor(frameNo);
                //a frame past the wrap that echoes a ping from before the ping wrapped
                server.LastPing = 255;
                server.KeysFor(1);

                var log = FakeServer.Log(form);
                Assert.Contains(log, line => line.StartsWith("Frame 4: ping lag ") && line.EndsWith(", frame gap 1"));
                Assert.All(log.Where(line => line.StartsWith("Frame 0:")), line => Assert.EndsWith("frame gap 0", line));
                Assert.Contains(log, line => line.StartsWith("Frame 1: ") && line.EndsWith(", frame gap 2"));
                // A lag taken by plain subtraction from an echoed 255 would go negative, so this
                // checks it is counted across the byte wrap.
                Assert.DoesNotContain(log, line => line.Contains("ping lag -"));
                // The label shows the last frame received, not the highest number seen.
                Assert.Equal("Frame: 1", form.Controls["frameLabel"].Text);
                server.SendText("game over\r\n");
                Assert.True(thread.Join(2000));
            }
        }

        [Fact]
        public void BusyWaitsThenReadsAndGameOverEndsRun()
        {
            using (FakeServer server = new FakeServer())
            {
                Form1 form = FakeServer.Form(server.Connection);
                Thread thread = server.Play(form, new Bitmap(640, 480));
                //the frame comes while the player waits
                server.SendText("busy 60\r\n\0\0");
                // The short sleep lets the busy text be read before the frame is written, so the
                // frame lands during the wait.
                Thread.Sleep(20);
                server.SendFrame(77);
                // The longer sleep gives the player time to handle frame 77 before pumping updates
                // the label.
                Thread.Sleep(100);
                FakeServer.Pump();
                Assert.Equal("Frame: 77", form.Controls["frameLabel"].Text);

                server.SendText("game over\r\n");
                Assert.True(thread.Join(2000));
                Assert.Equal("Game over", FakeServer.Log(form).Last());
            }
        }

        [Fact]
        public void ErrorWhileReceivingEndsRunWithTheExceptionChain()
        {
            using (FakeServer server = new FakeServer())
            {
                Form1 form = FakeServer.Form(server.Connection);
                Thread thread = server.Play(form, new Bitmap(640, 480));
                //a wait too large for the 16-bit count that Connection converts it to
                server.SendText("busy 99999\r\n");
                Assert.True(thread.Join(2000));

                var log = FakeServer.Log(form);
                int caught = log.IndexOf("Exception(s) caught:");
                // caught must be above 0 so that the line before it exists; an error run logs
                // "Game over" first, then the exception chain.
                Assert.True(caught > 0);
                Assert.Equal("Game over", log[caught - 1]);
                Assert.StartsWith("Exception-Message:", log[caught + 1]);
            }
        }

        [Fact]
        public void TurnsToTheClosestTargetFiresAndJumpsAwayFromRocks()
        {
            using (FakeServer server = new FakeServer())
            using (Bitmap screen = new Bitmap(640, 480))
            {
                Form1 form = FakeServer.Form(server.Connection);
                ((CheckBox)form.Controls["targetCheckBox"]).Checked = true;
                Thread thread = server.Play(form, screen);

                //a big rock up and right of the ship, and a farther one to its left
                int keys = server.KeysFor(1, FakeServer.Ship(500, 500), FakeServer.Rock(600, 600, 0), FakeServer.Rock(200, 560, 0));
                // No key is set on the first frame, since there is no earlier frame to measure
                // motion from.
                Assert.Equal(0x40, keys);
                int frameNo = 2;
                // Each pass moves the near rock 2 right and the far one 2 left, so both rocks keep
                // moving, until Fire is pressed or frame 29 is passed.
                for (int x = 602; frameNo < 30 && (keys & Fire) == 0; x += 2, frameNo++)
                {
                    keys = server.KeysFor(frameNo, FakeServer.Ship(500, 500), FakeServer.Rock(x, 600, 0), FakeServer.Rock(800 - x, 560, 0));
                    // The rock at about 141 units is closer than the one at about 306, so the ship
                    // only turns right toward it, with no left turn and no jump.
                    Assert.Equal(Right, keys & (Right | Left | Hyperspace));
                }
                Assert.Equal(Fire, keys & Fire);

                //a small rock moving right by the ship
                server.KeysFor(frameNo++, FakeServer.Ship(500, 500), FakeServer.Rock(700, 600, 0), FakeServer.Rock(510, 500, 14));
                // Only once the small rock has a second frame is its motion known, and then its
                // nearness to the ship triggers hyperspace.
                keys = server.KeysFor(frameNo++, FakeServer.Ship(500, 500), FakeServer.Rock(702, 600, 0), FakeServer.Rock(510, 501, 14));
                Assert.Equal(Hyperspace, keys & Hyperspace);

                //with the Keys box off, no key from the next frame on
                ((CheckBox)form.Controls["keysCheckBox"]).Checked = false;
                // Turning the Keys box off leaves only the 0x40 base bit in every later packet.
                Assert.Equal(0x40, server.KeysFor(frameNo++, FakeServer.Ship(500, 500), FakeServer.Rock(704, 600, 0), FakeServer.Rock(510, 502, 14)));

                server.SendText("game over\r\n");
                Assert.True(thread.Join(2000));
                //the target circle round the closest target
                Assert.Contains(Enumerable.Range(0, 60 * 60).Select(i => screen.GetPixel(290 + i % 60, 215 + i / 60).ToArgb()), argb => argb == Color.Orange.ToArgb());
            }
        }

        [Fact]
        public void JumpsAwayFromAnEnemyShotWithTheTargetBoxOff()
        {
            using (FakeServer server = new FakeServer())
            {
                Form1 form = FakeServer.Form(server.Connection);
                Thread thread = server.Play(form, new Bitmap(640, 480));
                // The saucer is a Labs position word followed by one more fixed word.
                ushort[] saucer = FakeServer.Labs(560, 500, 15).Concat(new[] { (ushort)0xc929 }).ToArray();

                //a new shot by the saucer, then the same shot one step nearer: 32 from the ship 10 frames ahead
                server.KeysFor(1, FakeServer.Ship(500, 500), FakeServer.Rock(200, 800, 0), saucer, Shot(543, 500));
                int keys = server.KeysFor(2, FakeServer.Ship(500, 500), FakeServer.Rock(202, 800, 0), saucer, Shot(542, 500));
                // The dodge works with targetCheckBox left off, so jumping away from a shot does
                // not depend on targeting.
                Assert.Equal(Hyperspace, keys & Hyperspace);

                server.SendText("game over\r\n");
                Assert.True(thread.Join(2000));
            }
        }

        /// <summary>
        /// Builds a shot as a Labs position at (x, y) followed by a Vctr; shots in the frames above
        /// are built only this way.
        /// </summary>
        private static ushort[] Shot(int x, int y)
        {
            return FakeServer.Labs(x, y, 0).Concat(FakeServer.Vctr(0, 0, 0, 15)).ToArray();
        }
    }
}

using System;
using System.Drawing;

namespace ElleVan
{
    /// <summary>
    /// Draws the machine's vector memory and the player's marks onto a Graphics. Game coordinates
    /// (x 0..1023, y 128..895, y up) are stretched onto the drawing area.
    /// </summary>
    class VectorMachine
    {
        //JSRL addresses of the four rock shapes and the saucer in the machine's vector ROM
        private const int Rock1 = 0x8f3, Rock2 = 0x8ff, Rock3 = 0x90d, Rock4 = 0x91a, Saucer = 0x929;

        private float scaleX, scaleY;

        public VectorMachine(Graphics g)
        {
            RectangleF area = g.VisibleClipBounds;
            scaleX = area.Width / 1024;
            scaleY = area.Height / 768;
        }

        private PointF ToScreen(double x, double y)
        {
            return new PointF((float)(x * scaleX), (float)((895 - y) * scaleY));
        }

        //draws one frame of vector memory, from word 1 to HALT
        public void drawArray(Graphics g, ushort[] vector)
        {
            g.Clear(Color.Black);
            double beamX = 0, beamY = 0;
            int scale = 0;
            int i = 1;
            while (i < 512)
            {
                int opcode = vector[i] >> 12;
                double dx = 0, dy = 0, factor;
                int brightness;
                switch (opcode)
                {
                    case 10:
                        //LABS: absolute position and global scale (8..15 stand for -8..-1)
                        beamY = vector[i] & 0x3ff;
                        beamX = vector[i + 1] & 0x3ff;
                        scale = vector[i + 1] >> 12;
                        if (scale > 7) scale -= 16;
                        i += 2;
                        continue;
                    case 12:
                        //JSRL: the ROM's shapes are not here, so a placeholder outline is drawn
                        int address = vector[i] & 0xfff;
                        if (address == Rock1 || address == Rock2 || address == Rock3 || address == Rock4)
                            DrawShape(g, beamX, beamY, 20 * Math.Pow(2, scale), 8, 1);
                        else if (address == Saucer)
                            DrawShape(g, beamX, beamY, 24 * Math.Pow(2, scale), 6, 0.5);
                        i++;
                        continue;
                    case 11:
                    case 13:
                    case 14:
                        //HALT, RTSL and JMPL end the frame
                        return;
                    case 15:
                        //SVEC: two-bit lengths, its own two-bit scale
                        dy = (vector[i] >> 8) & 3;
                        if ((vector[i] & 0x400) != 0) dy = -dy;
                        dx = vector[i] & 3;
                        if ((vector[i] & 4) != 0) dx = -dx;
                        brightness = (vector[i] >> 4) & 0xf;
                        factor = Math.Pow(2, 1 + scale + (((vector[i] >> 11) & 1) | ((vector[i] >> 2) & 2)));
                        i++;
                        break;
                    default:
                        //VCTR: two words, length scaled by the opcode and the global scale
                        dy = vector[i] & 0x3ff;
                        if ((vector[i] & 0x400) != 0) dy = -dy;
                        dx = vector[i + 1] & 0x3ff;
                        if ((vector[i + 1] & 0x400) != 0) dx = -dx;
                        brightness = vector[i + 1] >> 12;
                        factor = Math.Pow(2, opcode + scale - 9);
                        i += 2;
                        break;
                }
                double endX = beamX + dx * factor, endY = beamY + dy * factor;
                if (brightness > 0)
                {
                    Color color = Color.FromArgb(127 + brightness * 8, 127 + brightness * 8, 127 + brightness * 8);
                    PointF from = ToScreen(beamX, beamY), to = ToScreen(endX, endY);
                    //a bright vector of zero length is a dot (a shot)
                    if (dx == 0 && dy == 0)
                        using (Brush brush = new SolidBrush(color)) g.FillRectangle(brush, from.X - 1, from.Y - 1, 3, 3);
                    else
                        using (Pen pen = new Pen(color)) g.DrawLine(pen, from, to);
                }
                beamX = endX;
                beamY = endY;
            }
        }

        //a regular polygon of the given radius round (x, y), flattened by squash
        private void DrawShape(Graphics g, double x, double y, double radius, int corners, double squash)
        {
            PointF[] points = new PointF[corners];
            for (int k = 0; k < corners; k++)
            {
                double a = 2 * Math.PI * k / corners;
                points[k] = ToScreen(x + radius * Math.Cos(a), y + radius * squash * Math.Sin(a));
            }
            g.DrawPolygon(Pens.White, points);
        }

        //an ellipse w by h game units round (x, y)
        public void DrawCircle(Graphics g, Color color, int x, int y, int w, int h)
        {
            PointF corner = ToScreen(x - w / 2.0, y + h / 2.0);
            using (Pen pen = new Pen(color)) g.DrawEllipse(pen, corner.X, corner.Y, w * scaleX, h * scaleY);
        }

        //a line from (x, y) to (x + dx, y + dy)
        public void drawDirectionVector(Graphics g, Color color, int x, int y, int dx, int dy)
        {
            using (Pen pen = new Pen(color)) g.DrawLine(pen, ToScreen(x, y), ToScreen(x + dx, y + dy));
        }
    }
}

using System;
using System.Drawing;

namespace VisualEditor
{
    public class VisualEllipse : VisualObject
    {
        public VisualEllipse(Brush brush, Pen pen)
            : base(brush, pen)
        {
        }

        public override void Draw(Graphics g)
        {
            g.FillEllipse(objectBrush, ObjectRectangle);
            g.DrawEllipse(objectPen, ObjectRectangle);
        }

        public override bool HitTest(Rectangle rect)
        {
            // Scaled so that the ellipse becomes the unit circle: the point of the area nearest
            // its centre must lie inside it. Example: ellipse (0,0,100,50), point (10,5) misses.
            double a = ObjectRectangle.Width / 2.0, b = ObjectRectangle.Height / 2.0;
            double cx = ObjectRectangle.X + a, cy = ObjectRectangle.Y + b;
            double dx = (Math.Max(rect.Left, Math.Min(cx, rect.Right)) - cx) / a;
            double dy = (Math.Max(rect.Top, Math.Min(cy, rect.Bottom)) - cy) / b;
            return dx * dx + dy * dy <= 1;
        }
    }
}

using System.Drawing;

namespace VisualEditor
{
    public class VisualRectangle : VisualObject
    {
        public VisualRectangle(Brush brush, Pen pen)
            : base(brush, pen)
        {
        }

        public override void Draw(Graphics g)
        {
            g.FillRectangle(objectBrush, ObjectRectangle);
            g.DrawRectangle(objectPen, ObjectRectangle);
        }

        public override bool HitTest(Rectangle rect)
        {
            // The outline is drawn on the Right and Bottom lines too, so they count.
            return rect.Left <= ObjectRectangle.Right && ObjectRectangle.Left <= rect.Right
                && rect.Top <= ObjectRectangle.Bottom && ObjectRectangle.Top <= rect.Bottom;
        }
    }
}

using System.Drawing;

namespace VisualEditor
{
    /// <summary>
    /// A shape of the drawing. It keeps the brush and pen it was made with, so a later colour
    /// choice does not change it.
    /// </summary>
    public abstract class VisualObject
    {
        protected Brush objectBrush;
        protected Pen objectPen;
        private Rectangle objectRectangle;
        private bool selected;

        protected VisualObject(Brush brush, Pen pen)
        {
            objectBrush = brush;
            objectPen = pen;
        }

        public Rectangle ObjectRectangle
        {
            get { return objectRectangle; }
            set { objectRectangle = value; }
        }

        public bool Selected
        {
            get { return selected; }
            set { selected = value; }
        }

        public abstract void Draw(Graphics g);

        /// <summary>
        /// Whether the shape itself, not only its rectangle, meets the given area.
        /// </summary>
        public abstract bool HitTest(Rectangle rect);

        public bool HitTest(Point pt)
        {
            return HitTest(new Rectangle(pt, Size.Empty));
        }

        /// <summary>
        /// A selected shape marks the corners of its rectangle. FormMain calls this after every
        /// shape is drawn, so the marks stay on top.
        /// </summary>
        public void DrawOverlay(Graphics g)
        {
            if (!selected)
                return;

            Rectangle r = objectRectangle;
            foreach (Point pt in new Point[] {
                new Point(r.Left, r.Top), new Point(r.Right, r.Top),
                new Point(r.Left, r.Bottom), new Point(r.Right, r.Bottom) })
            {
                Rectangle mark = new Rectangle(pt.X - 2, pt.Y - 2, 5, 5);
                g.FillRectangle(Brushes.White, mark);
                g.DrawRectangle(Pens.Black, mark);
            }
        }
    }
}

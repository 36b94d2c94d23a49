/*
 * Drives a fresh FormMain by reflection. Private fields are read by name, and the protected On*
 * methods of the canvas, toolbar, palette swatches and status label are called, so each event
 * reaches the handlers the form attached. Drawing is checked by painting into an off-screen bitmap
 * and reading its pixels. Two tests instead run the assembly's entry point on a thread of its own,
 * wait for its window, and reach it only through Invoke, since that window belongs to the other
 * thread.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace VisualEditor.Tests
{
    /// <summary>
    /// Drives a real FormMain through its own controls: the events are raised on the controls, so
    /// a handler that is not wired fails the test.
    /// </summary>
    public class FormMainTests : IDisposable
    {
        /// <summary>
        /// xUnit makes a new instance of the class for each test, so every test starts with an
        /// empty document and its own form.
        /// </summary>
        private readonly FormMain form = new FormMain();

        public void Dispose()
        {
            form.Dispose();
        }

        /// <summary>
        /// GetField matches the exact field name; if nothing matches it returns null, and the test
        /// ends in a NullReferenceException rather than a failed assert.
        /// </summary>
        private static T Field<T>(object owner, string name)
        {
            return (T)owner.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(owner);
        }

        private T Get<T>(string name)
        {
            return Field<T>(form, name);
        }

        /// <summary>
        /// Calls a non-public instance method with a single argument, such as OnMouseDown, which
        /// raises the matching event to whatever handlers are attached.
        /// </summary>
        private static void Raise(object target, string method, EventArgs e)
        {
            target.GetType().GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(target, new object[] { e });
        }

        /// <summary>
        /// Coordinates are in canvas pixels; the click count is 1 and the wheel delta is 0.
        /// </summary>
        private void Mouse(string method, int x, int y, MouseButtons button = MouseButtons.Left)
        {
            Raise(Get<PictureBox>("pictureCanvas"), method, new MouseEventArgs(button, 1, x, y, 0));
        }

        /// <summary>
        /// The opening move has no button pressed, so the pointer is placed before the press, as in
        /// a real drag; the second move carries the left button.
        /// </summary>
        private void Drag(int x1, int y1, int x2, int y2)
        {
            Mouse("OnMouseMove", x1, y1, MouseButtons.None);
            Mouse("OnMouseDown", x1, y1);
            Mouse("OnMouseMove", x2, y2);
            Mouse("OnMouseUp", x2, y2);
        }

        private void Click(int x, int y)
        {
            Drag(x, y, x, y);
        }

        /// <summary>
        /// Raises ItemClicked on the whole toolbar, not Click on the button, so a handler attached
        /// to the ToolStrip receives it.
        /// </summary>
        private void Tool(string button)
        {
            Raise(Get<ToolStrip>("toolbarTools"), "OnItemClicked",
                new ToolStripItemClickedEventArgs(Get<ToolStripButton>(button)));
        }

        /// <summary>
        /// Transparent selects the pnlColorSwatch panel; any other colour selects the first panel
        /// in colorSwatches with that BackColor, and First throws if there is none.
        /// </summary>
        private void Swatch(Color color, MouseButtons button)
        {
            PaletteControl palette = Get<PaletteControl>("paletteMain");
            Panel swatch = color == Color.Transparent ? Field<Panel>(palette, "pnlColorSwatch")
                : Field<List<Panel>>(palette, "colorSwatches").First(p => p.BackColor == color);
            Raise(swatch, "OnMouseUp", new MouseEventArgs(button, 1, 5, 5, 0));
        }

        private List<VisualObject> Items
        {
            get { return Get<VisualEditorDoc>("document").Items; }
        }

        /// <summary>
        /// The bitmap has the canvas size, and paint runs with a Graphics on it, so the pixels are
        /// exactly what the paint handler draws.
        /// </summary>
        private Bitmap Paint()
        {
            PictureBox canvas = Get<PictureBox>("pictureCanvas");
            Bitmap bmp = new Bitmap(canvas.Width, canvas.Height);
            using (Graphics g = Graphics.FromImage(bmp))
                Raise(canvas, "OnPaint", new PaintEventArgs(g, canvas.ClientRectangle));
            return bmp;
        }

        /// <summary>
        /// Polls up to 100 times, sleeping 100 ms each time, so it waits about ten seconds for a
        /// visible FormMain before giving up.
        /// </summary>
        private static FormMain StartProgram(out Thread thread)
        {
            thread = new Thread(() => typeof(FormMain).Assembly.EntryPoint.Invoke(null, null));
            thread.Start();
            for (int i = 0; i < 100; i++, Thread.Sleep(100))
            {
                FormMain main = Application.OpenForms.OfType<FormMain>().FirstOrDefault();
                if (main != null && main.Visible)
                    return main;
            }
            throw new TimeoutException("Program.Main opened no window");
        }

        [Fact]
        public void ProgramOpensTheMainWindow()
        {
            Thread thread;
            FormMain main = StartProgram(out thread);
            // The asserts run on the window's thread; a failure is thrown back out of Invoke, and
            // finally still closes the window so the program thread can end.
            main.Invoke(new Action(() =>
            {
                try
                {
                    Assert.Equal("Visual Editor", main.Text);
                    Assert.Equal("&Файл", main.MainMenuStrip.Items[0].Text);
                    Assert.True(Field<ToolStripButton>(main, "toolbarToolsSelect").Checked);
                    Assert.Equal(FormMain.WorkingMode.Select, main.Mode);
                    // The standard toolbar stands above the workplace, not behind it.
                    ToolStrip standard = Field<ToolStrip>(main, "toolbarStandard");
                    Assert.True(standard.Visible && standard.PointToScreen(new Point(0, standard.Height)).Y
                        <= Field<Panel>(main, "pnlWorkplace").PointToScreen(Point.Empty).Y);
                    Assert.Equal(DockStyle.Right, Field<PaletteControl>(main, "paletteMain").Dock);
                    Assert.Equal("Готово", Field<ToolStripStatusLabel>(main, "statusMainInfo").Text);
                }
                finally
                {
                    main.Close();
                }
            }));
            // Closing the main window must let the entry point return within five seconds.
            Assert.True(thread.Join(5000));
        }

        [Theory]
        [InlineData("toolbarToolsRectangle", typeof(VisualRectangle))]
        [InlineData("toolbarToolsEllipse", typeof(VisualEllipse))]
        public void DragDrawsTheCheckedShape(string tool, Type shape)
        {
            // The first shape is drawn over (10,10)-(30,30), then selected by a click at its
            // centre.
            Tool(tool);
            Drag(10, 10, 30, 30);
            Tool("toolbarToolsSelect");
            Click(20, 20);
            Assert.True(Items[0].Selected);

            // Entering a drawing tool clears the selection.
            Tool(tool);
            Assert.Equal(Cursors.Cross, Get<PictureBox>("pictureCanvas").Cursor);
            Assert.False(Items[0].Selected);

            // A drag up and left gives the same, normalised rectangle; the preview follows it.
            Mouse("OnMouseDown", 50, 40);
            Mouse("OnMouseMove", 10, 60);
            // While the button is down, the shape exists only as previewObject and the document
            // still holds one item. Down at (50,40), moved to (10,60): left 10, top 40, width 40,
            // height 20.
            Assert.Equal(new Rectangle(10, 40, 40, 20), Get<VisualObject>("previewObject").ObjectRectangle);
            Assert.Single(Items);
            Mouse("OnMouseUp", 10, 60);

            Assert.Equal(2, Items.Count);
            Assert.IsType(shape, Items[1]);
            Assert.Equal(new Rectangle(10, 40, 40, 20), Items[1].ObjectRectangle);
        }

        [Fact]
        public void ClickSelectsTheTopmostShapeAndMarksItOnTop()
        {
            // Two red rectangles, (20,20,60,60) and the later (70,70,50,50), which is drawn on
            // top. The point (30,30) lies in the first one only.
            Swatch(Color.Red, MouseButtons.Left);
            Tool("toolbarToolsRectangle");
            Drag(20, 20, 80, 80);
            Drag(70, 70, 120, 120);
            Tool("toolbarToolsSelect");

            Click(30, 30);
            Assert.True(Items[0].Selected);
            Assert.False(Items[1].Selected);
            // The mark on the lower shape's corner is drawn over the upper shape's fill.
            Assert.Equal(Color.White.ToArgb(), Paint().GetPixel(80, 80).ToArgb());

            // (75,75) lies in both rectangles; the later one wins and the earlier one loses its
            // selection.
            Click(75, 75);
            Assert.False(Items[0].Selected);
            Assert.True(Items[1].Selected);

            Click(200, 200);
            Assert.DoesNotContain(Items, vo => vo.Selected);
        }

        [Fact]
        public void FrameSelectsTheShapesItHitsAndDeselectsTheRest()
        {
            Tool("toolbarToolsEllipse");
            Drag(20, 20, 60, 60);
            Drag(100, 100, 140, 140);
            Tool("toolbarToolsSelect");
            Click(40, 40);

            // The frame (90,90)-(110,110) misses the first ellipse. Its nearest point to the
            // second ellipse's centre (120,120) is (110,110), which gives 0.25 + 0.25 = 0.5 ≤ 1, a
            // hit.
            Mouse("OnMouseMove", 90, 90, MouseButtons.None);
            Mouse("OnMouseDown", 90, 90);
            Mouse("OnMouseMove", 110, 110);
            // (95,95) lies inside the frame but on no shape, so its colour comes from the frame
            // alone.
            Color frame = Paint().GetPixel(95, 95);
            Assert.True(frame.B > frame.R && frame.R < 255, "translucent navy frame: " + frame);
            Mouse("OnMouseUp", 110, 110);

            Assert.False(Items[0].Selected);
            Assert.True(Items[1].Selected);
        }

        [Fact]
        public void PaletteSetsFillAndLineForNewShapesOnly()
        {
            PaletteControl palette = Get<PaletteControl>("paletteMain");
            // Left sets the fill, right sets the line, and middle changes neither.
            Swatch(Color.Red, MouseButtons.Left);
            Swatch(Color.Blue, MouseButtons.Right);
            Swatch(Color.Green, MouseButtons.Middle);
            Assert.Equal(Color.Red, palette.FillColor);
            Assert.Equal(Color.Blue, palette.LineColor);

            // The colour box shows the fill in its middle and the line colour near its top edge.
            ToolStripStatusLabel box = Get<ToolStripStatusLabel>("statusMainColor");
            Bitmap shown = new Bitmap(box.Width, box.Height);
            using (Graphics g = Graphics.FromImage(shown))
                Raise(box, "OnPaint", new PaintEventArgs(g, new Rectangle(Point.Empty, box.Size)));
            Assert.Equal(Color.Red.ToArgb(), shown.GetPixel(box.Width / 2, box.Height / 2).ToArgb());
            Assert.Equal(Color.Blue.ToArgb(), shown.GetPixel(box.Width / 2, 1).ToArgb());

            // The first rectangle (10,10,40,40) gets a red fill and a blue outline. After the fill
            // turns transparent, the second one, (100,100,50,50), leaves its inside white, while
            // the first keeps red.
            Tool("toolbarToolsRectangle");
            Drag(10, 10, 50, 50);
            Swatch(Color.Transparent, MouseButtons.Left);
            Assert.Equal(Color.Transparent, palette.FillColor);
            Drag(100, 100, 150, 150);

            Bitmap canvas = Paint();
            Assert.Equal(Color.Red.ToArgb(), canvas.GetPixel(30, 30).ToArgb());
            Assert.Equal(Color.Blue.ToArgb(), canvas.GetPixel(10, 30).ToArgb());
            Assert.Equal(Color.White.ToArgb(), canvas.GetPixel(125, 125).ToArgb());
        }

        [Fact]
        public void NewClearsTheDrawing()
        {
            // Both the menu item and the toolbar button must empty the document. Afterwards
            // (10,30), on the old outline, paints white again.
            Tool("toolbarToolsRectangle");
            Drag(10, 10, 50, 50);
            Get<ToolStripMenuItem>("menuMainFileNew").PerformClick();
            Assert.Empty(Items);

            Drag(10, 10, 50, 50);
            Get<ToolStripButton>("toolbarStandardNew").PerformClick();
            Assert.Empty(Items);
            Assert.Equal(Color.White.ToArgb(), Paint().GetPixel(10, 30).ToArgb());
        }

        [Fact]
        public void ExitEndsTheProgram()
        {
            Thread thread;
            FormMain main = StartProgram(out thread);
            // The click runs on the window's thread, and the program thread must then finish.
            main.Invoke(new Action(() => Field<ToolStripMenuItem>(main, "menuMainFileExit").PerformClick()));
            Assert.True(thread.Join(5000));
        }

        [Fact]
        public void StatusBarShowsTheCursorPosition()
        {
            Mouse("OnMouseMove", 12, 34, MouseButtons.None);
            // The label holds Point.ToString of the position, and leaving the canvas empties it.
            Assert.Equal(new Point(12, 34).ToString(), Get<ToolStripStatusLabel>("statusMainPosition").Text);
            Raise(Get<PictureBox>("pictureCanvas"), "OnMouseLeave", EventArgs.Empty);
            Assert.Equal("", Get<ToolStripStatusLabel>("statusMainPosition").Text);
        }

        [Fact]
        public void CanvasIsCentredWhereTheWorkplaceIsLarger()
        {
            PictureBox canvas = Get<PictureBox>("pictureCanvas");
            Panel workplace = Get<Panel>("pnlWorkplace");
            canvas.Top = 5;
            // Grows the form until the workplace is 100 wider than the canvas but 100 shorter. The
            // canvas is then centred only across, and its Top stays 5 where it does not fit.
            form.ClientSize += new Size(canvas.Width - workplace.Width + 100, canvas.Height - workplace.Height - 100);
            Assert.True(workplace.Width > canvas.Width && workplace.Height < canvas.Height);
            Assert.Equal((workplace.Width - canvas.Width) / 2, canvas.Left);
            Assert.Equal(5, canvas.Top);
        }

        [Fact]
        public void EllipseIsHitByItselfNotByTheCornersOfItsRectangle()
        {
            VisualEllipse ellipse = new VisualEllipse(Brushes.Red, Pens.Black);
            // Here a = 50, b = 25 and the centre is (50,25). At (5,5): 0.81 + 0.64 = 1.45, a miss.
            // For the box (0,0,8,8), the nearest point (8,8) gives 0.7056 + 0.4624 = 1.168, a
            // miss. For (0,20,5,10), the nearest point (5,25) gives 0.81, a hit.
            ellipse.ObjectRectangle = new Rectangle(0, 0, 100, 50);
            Assert.True(ellipse.HitTest(new Point(50, 25)));
            Assert.False(ellipse.HitTest(new Point(5, 5)));
            Assert.False(ellipse.HitTest(new Rectangle(0, 0, 8, 8)));
            Assert.True(ellipse.HitTest(new Rectangle(0, 20, 5, 10)));
        }
    }
}

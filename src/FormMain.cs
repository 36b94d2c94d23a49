/*
 * Runs a small shape editor: a white canvas centered in a scrolling workplace, a tool strip whose
 * checked button picks between selecting and drawing, and a palette that supplies fill and line
 * colors. The canvas mouse handlers share ptStart, ptCurrent, isMouseDown and previewObject.
 * MouseDown records the start point and either creates a preview shape or hit-tests the document.
 * MouseMove tracks the pointer and resizes the preview, and MouseUp either commits the preview or
 * selects by frame. Paint rebuilds the whole picture from the document each time, so every handler
 * changes state first and then calls Refresh.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Drawing.Drawing2D;
using System.Reflection;

namespace VisualEditor
{
    public class FormMain : Form
    {
        #region Designer code
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The Tag strings on the rectangle and ellipse buttons are class names that CreateObject
        /// resolves. The Select button starts checked, so Mode starts as Select. The standard
        /// toolbar's button is wired to the same handler as File &gt; New.
        /// </summary>
        private void InitializeComponent()
        {
            this.dockMain = new System.Windows.Forms.ToolStripContainer();
            this.statusMain = new System.Windows.Forms.StatusStrip();
            this.statusMainInfo = new System.Windows.Forms.ToolStripStatusLabel();
            this.statusMainPosition = new System.Windows.Forms.ToolStripStatusLabel();
            this.statusMainColor = new System.Windows.Forms.ToolStripStatusLabel();
            this.pnlWorkplace = new System.Windows.Forms.Panel();
            this.toolbarTools = new System.Windows.Forms.ToolStrip();
            this.menuMain = new System.Windows.Forms.MenuStrip();
            this.menuMainFile = new System.Windows.Forms.ToolStripMenuItem();
            this.menuMainFileNew = new System.Windows.Forms.ToolStripMenuItem();
            this.menuMainFileS1 = new System.Windows.Forms.ToolStripSeparator();
            this.menuMainFileExit = new System.Windows.Forms.ToolStripMenuItem();
            this.toolbarStandard = new System.Windows.Forms.ToolStrip();
            this.pictureCanvas = new System.Windows.Forms.PictureBox();
            this.toolbarToolsSelect = new System.Windows.Forms.ToolStripButton();
            this.toolbarToolsRectangle = new System.Windows.Forms.ToolStripButton();
            this.toolbarToolsEllipse = new System.Windows.Forms.ToolStripButton();
            this.toolbarStandardNew = new System.Windows.Forms.ToolStripButton();
            this.paletteMain = new PaletteControl();
            this.dockMain.BottomToolStripPanel.SuspendLayout();
            this.dockMain.ContentPanel.SuspendLayout();
            this.dockMain.LeftToolStripPanel.SuspendLayout();
            this.dockMain.TopToolStripPanel.SuspendLayout();
            this.dockMain.SuspendLayout();
            this.statusMain.SuspendLayout();
            this.pnlWorkplace.SuspendLayout();
            this.toolbarTools.SuspendLayout();
            this.menuMain.SuspendLayout();
            this.toolbarStandard.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureCanvas)).BeginInit();
            this.SuspendLayout();
            // 
            // dockMain
            // 
            // 
            // dockMain.BottomToolStripPanel
            // 
            this.dockMain.BottomToolStripPanel.Controls.Add(this.statusMain);
            // 
            // dockMain.ContentPanel
            // 
            this.dockMain.ContentPanel.Controls.Add(this.pnlWorkplace);
            this.dockMain.ContentPanel.Controls.Add(this.paletteMain);
            this.dockMain.ContentPanel.Size = new System.Drawing.Size(794, 495);
            this.dockMain.Dock = System.Windows.Forms.DockStyle.Fill;
            // 
            // dockMain.LeftToolStripPanel
            // 
            this.dockMain.LeftToolStripPanel.Controls.Add(this.toolbarTools);
            this.dockMain.Location = new System.Drawing.Point(0, 0);
            this.dockMain.Name = "dockMain";
            this.dockMain.Size = new System.Drawing.Size(818, 566);
            this.dockMain.TabIndex = 0;
            this.dockMain.Text = "toolStripContainer1";
            // 
            // dockMain.TopToolStripPanel
            // 
            this.dockMain.TopToolStripPanel.Controls.Add(this.menuMain);
            this.dockMain.TopToolStripPanel.Controls.Add(this.toolbarStandard);
            // 
            // statusMain
            // 
            this.statusMain.Dock = System.Windows.Forms.DockStyle.None;
            this.statusMain.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.statusMainInfo,
            this.statusMainPosition,
            this.statusMainColor});
            this.statusMain.Location = new System.Drawing.Point(0, 0);
            this.statusMain.Name = "statusMain";
            this.statusMain.Size = new System.Drawing.Size(818, 22);
            this.statusMain.TabIndex = 0;
            // 
            // statusMainInfo
            // 
            this.statusMainInfo.Name = "statusMainInfo";
            this.statusMainInfo.Size = new System.Drawing.Size(640, 17);
            this.statusMainInfo.Spring = true;
            this.statusMainInfo.Text = "Готово";
            this.statusMainInfo.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // statusMainPosition
            // 
            this.statusMainPosition.AutoSize = false;
            this.statusMainPosition.Name = "statusMainPosition";
            this.statusMainPosition.Size = new System.Drawing.Size(100, 17);
            // 
            // statusMainColor
            // 
            this.statusMainColor.AutoSize = false;
            this.statusMainColor.Name = "statusMainColor";
            this.statusMainColor.Size = new System.Drawing.Size(32, 17);
            this.statusMainColor.Paint += new System.Windows.Forms.PaintEventHandler(this.statusMainColor_Paint);
            // 
            // pnlWorkplace
            // 
            this.pnlWorkplace.AutoScroll = true;
            this.pnlWorkplace.BackColor = System.Drawing.SystemColors.AppWorkspace;
            this.pnlWorkplace.Controls.Add(this.pictureCanvas);
            this.pnlWorkplace.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlWorkplace.Location = new System.Drawing.Point(0, 0);
            this.pnlWorkplace.Name = "pnlWorkplace";
            this.pnlWorkplace.Size = new System.Drawing.Size(774, 495);
            this.pnlWorkplace.TabIndex = 1;
            this.pnlWorkplace.Resize += new System.EventHandler(this.pnlWorkplace_Resize);
            // 
            // toolbarTools
            // 
            this.toolbarTools.Dock = System.Windows.Forms.DockStyle.None;
            this.toolbarTools.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolbarToolsSelect,
            this.toolbarToolsRectangle,
            this.toolbarToolsEllipse});
            this.toolbarTools.Location = new System.Drawing.Point(0, 3);
            this.toolbarTools.Name = "toolbarTools";
            this.toolbarTools.Size = new System.Drawing.Size(24, 80);
            this.toolbarTools.TabIndex = 0;
            this.toolbarTools.ItemClicked += new System.Windows.Forms.ToolStripItemClickedEventHandler(this.toolbarTools_ItemClicked);
            // 
            // menuMain
            // 
            this.menuMain.Dock = System.Windows.Forms.DockStyle.None;
            this.menuMain.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuMainFile});
            this.menuMain.Location = new System.Drawing.Point(0, 0);
            this.menuMain.Name = "menuMain";
            this.menuMain.Size = new System.Drawing.Size(818, 24);
            this.menuMain.TabIndex = 0;
            this.menuMain.Text = "menuStrip1";
            // 
            // menuMainFile
            // 
            this.menuMainFile.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuMainFileNew,
            this.menuMainFileS1,
            this.menuMainFileExit});
            this.menuMainFile.Name = "menuMainFile";
            this.menuMainFile.Size = new System.Drawing.Size(48, 20);
            this.menuMainFile.Text = "&Файл";
            // 
            // menuMainFileNew
            // 
            this.menuMainFileNew.Name = "menuMainFileNew";
            this.menuMainFileNew.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.N)));
            this.menuMainFileNew.Size = new System.Drawing.Size(155, 22);
            this.menuMainFileNew.Text = "&Новый";
            this.menuMainFileNew.Click += new System.EventHandler(this.menuMainFileNew_Click);
            // 
            // menuMainFileS1
            // 
            this.menuMainFileS1.Name = "menuMainFileS1";
            this.menuMainFileS1.Size = new System.Drawing.Size(152, 6);
            // 
            // menuMainFileExit
            // 
            this.menuMainFileExit.Name = "menuMainFileExit";
            this.menuMainFileExit.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Alt | System.Windows.Forms.Keys.F4)));
            this.menuMainFileExit.Size = new System.Drawing.Size(155, 22);
            this.menuMainFileExit.Text = "В&ыход";
            this.menuMainFileExit.Click += new System.EventHandler(this.menuMainFileExit_Click);
            // 
            // toolbarStandard
            // 
            this.toolbarStandard.Dock = System.Windows.Forms.DockStyle.None;
            this.toolbarStandard.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolbarStandardNew});
            this.toolbarStandard.Location = new System.Drawing.Point(3, 24);
            this.toolbarStandard.Name = "toolbarStandard";
            this.toolbarStandard.Size = new System.Drawing.Size(35, 25);
            this.toolbarStandard.TabIndex = 1;
            // 
            // pictureCanvas
            // 
            this.pictureCanvas.Location = new System.Drawing.Point(20, 19);
            this.pictureCanvas.Name = "pictureCanvas";
            this.pictureCanvas.Size = new System.Drawing.Size(734, 463);
            this.pictureCanvas.TabIndex = 0;
            this.pictureCanvas.TabStop = false;
            this.pictureCanvas.MouseLeave += new System.EventHandler(this.pictureCanvas_MouseLeave);
            this.pictureCanvas.MouseDown += new System.Windows.Forms.MouseEventHandler(this.pictureCanvas_MouseDown);
            this.pictureCanvas.MouseMove += new System.Windows.Forms.MouseEventHandler(this.pictureCanvas_MouseMove);
            this.pictureCanvas.Paint += new System.Windows.Forms.PaintEventHandler(this.pictureCanvas_Paint);
            this.pictureCanvas.MouseUp += new System.Windows.Forms.MouseEventHandler(this.pictureCanvas_MouseUp);
            // 
            // toolbarToolsSelect
            // 
            this.toolbarToolsSelect.Checked = true;
            this.toolbarToolsSelect.CheckState = System.Windows.Forms.CheckState.Checked;
            this.toolbarToolsSelect.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolbarToolsSelect.Image = global::VisualEditor.Properties.Resources.PointerHS;
            this.toolbarToolsSelect.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolbarToolsSelect.Name = "toolbarToolsSelect";
            this.toolbarToolsSelect.Size = new System.Drawing.Size(22, 20);
            this.toolbarToolsSelect.Text = "Выбор";
            // 
            // toolbarToolsRectangle
            // 
            this.toolbarToolsRectangle.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolbarToolsRectangle.Image = global::VisualEditor.Properties.Resources.StopHS;
            this.toolbarToolsRectangle.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolbarToolsRectangle.Name = "toolbarToolsRectangle";
            this.toolbarToolsRectangle.Size = new System.Drawing.Size(22, 20);
            this.toolbarToolsRectangle.Tag = "VisualRectangle";
            this.toolbarToolsRectangle.Text = "Прямоугольник";
            // 
            // toolbarToolsEllipse
            // 
            this.toolbarToolsEllipse.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolbarToolsEllipse.Image = global::VisualEditor.Properties.Resources.Web;
            this.toolbarToolsEllipse.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolbarToolsEllipse.Name = "toolbarToolsEllipse";
            this.toolbarToolsEllipse.Size = new System.Drawing.Size(22, 20);
            this.toolbarToolsEllipse.Tag = "VisualEllipse";
            this.toolbarToolsEllipse.Text = "Эллипс";
            // 
            // toolbarStandardNew
            // 
            this.toolbarStandardNew.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolbarStandardNew.Image = global::VisualEditor.Properties.Resources.DocumentHS;
            this.toolbarStandardNew.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolbarStandardNew.Name = "toolbarStandardNew";
            this.toolbarStandardNew.Size = new System.Drawing.Size(23, 22);
            this.toolbarStandardNew.Text = "Открыть";
            this.toolbarStandardNew.Click += new System.EventHandler(this.menuMainFileNew_Click);
            // 
            // paletteMain
            // 
            this.paletteMain.Dock = System.Windows.Forms.DockStyle.Right;
            this.paletteMain.Location = new System.Drawing.Point(774, 0);
            this.paletteMain.Name = "paletteMain";
            this.paletteMain.Size = new System.Drawing.Size(20, 495);
            this.paletteMain.TabIndex = 0;
            this.paletteMain.SwatchClick += new PaletteControl.OnSwatchClick(this.paletteMain_SwatchClick);
            // 
            // FormMain
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(818, 566);
            this.Controls.Add(this.dockMain);
            this.MainMenuStrip = this.menuMain;
            this.Name = "FormMain";
            this.Text = "Visual Editor";
            this.dockMain.BottomToolStripPanel.ResumeLayout(false);
            this.dockMain.BottomToolStripPanel.PerformLayout();
            this.dockMain.ContentPanel.ResumeLayout(false);
            this.dockMain.LeftToolStripPanel.ResumeLayout(false);
            this.dockMain.LeftToolStripPanel.PerformLayout();
            this.dockMain.TopToolStripPanel.ResumeLayout(false);
            this.dockMain.TopToolStripPanel.PerformLayout();
            this.dockMain.ResumeLayout(false);
            this.dockMain.PerformLayout();
            this.statusMain.ResumeLayout(false);
            this.statusMain.PerformLayout();
            this.pnlWorkplace.ResumeLayout(false);
            this.toolbarTools.ResumeLayout(false);
            this.toolbarTools.PerformLayout();
            this.menuMain.ResumeLayout(false);
            this.menuMain.PerformLayout();
            this.toolbarStandard.ResumeLayout(false);
            this.toolbarStandard.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureCanvas)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion
        private System.ComponentModel.IContainer components = null;
        private ToolStripContainer dockMain;
        private MenuStrip menuMain;
        private ToolStripMenuItem menuMainFile;
        private ToolStripMenuItem menuMainFileExit;
        private ToolStripMenuItem menuMainFileNew;
        private ToolStripSeparator menuMainFileS1;
        private StatusStrip statusMain;
        private ToolStripStatusLabel statusMainInfo;
        private ToolStripStatusLabel statusMainPosition;
        private PaletteControl paletteMain;
        private ToolStrip toolbarStandard;
        private ToolStripButton toolbarStandardNew;
        private ToolStrip toolbarTools;
        private ToolStripButton toolbarToolsSelect;
        private ToolStripButton toolbarToolsRectangle;
        private Panel pnlWorkplace;
        private PictureBox pictureCanvas;
        private ToolStripStatusLabel statusMainColor;
        private ToolStripButton toolbarToolsEllipse;

        /// <summary>
        /// Mode is never stored; the Mode property derives it from whichever tool button is
        /// checked.
        /// </summary>
        public enum WorkingMode
        {
            Select,
            Draw
        }

        #region Constructor and handlers
        public FormMain()
        {
            InitializeComponent();
            // Mono sizes the top panel for one row, which hides the standard toolbar's row behind
            // the workplace; the panel keeps room for both of its rows.
            dockMain.TopToolStripPanel.MinimumSize = new Size(0, menuMain.Height + toolbarStandard.Height);

            // Runs the centering once, so the canvas starts centered before any real resize event
            // arrives.
            pnlWorkplace_Resize(null, null);

            ptStart = new Point();
            ptCurrent = new Point();
            isMouseDown = false;
            // Alpha 50 of 255 gives a see-through navy fill, so objects under the selection frame
            // stay visible.
            frameBrush = new SolidBrush(Color.FromArgb(50, Color.Navy));
            framePen = new Pen(Color.Navy);
            framePen.DashStyle = DashStyle.Dash;

            // Builds objectBrush and objectPen from the palette's starting colors.
            // statusMainColor_Paint and CreateObject both read them, so this must run before
            // either is used.
            paletteMain_SwatchClick(null, null);

            document = new VisualEditorDoc();
        }

        private void menuMainFileExit_Click(object sender, EventArgs e)
        {
            Application.Exit();
        }

        private void menuMainFileNew_Click(object sender, EventArgs e)
        {
            // Empties the document and repaints. There is no prompt, and selection and preview
            // state are left as they are.
            document.Items.Clear();
            pictureCanvas.Refresh();
        }

        private void pnlWorkplace_Resize(object sender, EventArgs e)
        {
            // Centers the canvas on each axis only while the workplace is larger. For example, a
            // workplace 774 wide and a canvas 734 wide give Left = 20. A smaller workplace keeps
            // the old offset and relies on AutoScroll.
            if (pnlWorkplace.Width > pictureCanvas.Width)
                pictureCanvas.Left = (pnlWorkplace.Width - pictureCanvas.Width) / 2;

            if (pnlWorkplace.Height > pictureCanvas.Height)
                pictureCanvas.Top = (pnlWorkplace.Height - pictureCanvas.Height) / 2;
        }

        private void pictureCanvas_Paint(object sender, PaintEventArgs e)
        {
            // Paint order is background, objects, then the frame or preview, then overlays. Later
            // layers cover earlier ones.
            e.Graphics.FillRectangle(Brushes.White, pictureCanvas.ClientRectangle);

            foreach (VisualObject vo in document.Items)
                vo.Draw(e.Graphics);

            if (isMouseDown)
            {
                // Normalizes the two corners so a drag in any direction gives a positive size.
                // Start (100,50) and current (40,80) give the rectangle (40,50,60,30).
                Rectangle frameRect = new Rectangle(
                    Math.Min(ptStart.X, ptCurrent.X), Math.Min(ptStart.Y, ptCurrent.Y),
                    Math.Abs(ptStart.X - ptCurrent.X), Math.Abs(ptStart.Y - ptCurrent.Y));

                switch (Mode)
                {
                    case WorkingMode.Select:
                        e.Graphics.FillRectangle(frameBrush, frameRect);
                        e.Graphics.DrawRectangle(framePen, frameRect);
                        break;
                    case WorkingMode.Draw:
                        if (previewObject != null)
                            previewObject.Draw(e.Graphics);
                        break;
                    default:
                        break;
                }
            }

            // Overlays are drawn after every object and after the frame, so no shape can cover
            // another object's overlay.
            foreach (VisualObject vo in document.Items)
                vo.DrawOverlay(e.Graphics);
        }

        private void toolbarTools_ItemClicked(object sender, ToolStripItemClickedEventArgs e)
        {
            // Keeps exactly one tool checked. The loop casts each item to ToolStripButton, which
            // holds because the strip contains only the three buttons.
            foreach (ToolStripButton item in toolbarTools.Items)
                item.Checked = (e.ClickedItem == item);

            switch (Mode)
            {
                case WorkingMode.Select:
                    pictureCanvas.Cursor = Cursors.Arrow;
                    break;
                case WorkingMode.Draw:
                    pictureCanvas.Cursor = Cursors.Cross;

                    // Switching to a drawing tool clears every selection.
                    foreach (VisualObject vo in document.Items)
                        vo.Selected = false;
                    pictureCanvas.Refresh();
                    break;
                default:
                    break;
            }
        }
        #endregion

        #region Fields
        /// <summary>
        /// ptStart is set on MouseDown and ptCurrent on every MouseMove. isMouseDown is true only
        /// while a drag that should draw a frame or a preview is in progress.
        /// </summary>
        private Point ptStart, ptCurrent;
        private bool isMouseDown;

        private Brush frameBrush;
        private Pen framePen;
        #endregion

        #region Mode

        public WorkingMode Mode
        {
            get
            {
                return (toolbarToolsSelect.Checked) ? WorkingMode.Select : WorkingMode.Draw;
            }
        }
        #endregion
        private Brush objectBrush;
        private Pen objectPen;

        private VisualObject previewObject;
        private VisualEditorDoc document;

        /// <summary>
        /// Reflectively builds the shape named by the checked button's Tag, passing the current
        /// objectBrush and objectPen to a (Brush, Pen) constructor. MouseDown calls it in Draw
        /// mode, where the checked button is one that carries a Tag.
        /// </summary>
        public VisualObject CreateObject()
        {
            foreach (ToolStripButton item in toolbarTools.Items)
            {
                if (item.Checked)
                {
                    // A Tag of "VisualEllipse" becomes the type name "VisualEditor.VisualEllipse".
                    Type type = Type.GetType(
		                String.Format("VisualEditor.{0}", item.Tag));

                    ConstructorInfo constr = type.GetConstructor(
		                new Type[] { typeof(Brush), typeof(Pen) });
                    return (VisualObject)constr.Invoke(
		                new object[] { objectBrush, objectPen });
                }
            }
            return null;
        }

        private void pictureCanvas_MouseDown(object sender, MouseEventArgs e)
        {
            ptStart = e.Location;
            isMouseDown = true;

            switch (Mode)
            {
                case WorkingMode.Draw:
                    // The new object has no size from this code until MouseMove assigns its
                    // ObjectRectangle.
                    previewObject = CreateObject();
                    break;
                case WorkingMode.Select:
                    VisualObject objectHit = null;
                    // Every object is deselected first. When several objects contain the point,
                    // the last one in the list wins, which is the one painted on top.
                    foreach (VisualObject vo in document.Items)
                    {
                        vo.Selected = false;
                        if (vo.HitTest(e.Location))
                            objectHit = vo;
                    }
                    if (objectHit != null)
                    {
                        objectHit.Selected = true;
                        // Clicking an object selects it and cancels the drag, so no selection
                        // frame is drawn and MouseUp skips the frame selection.
                        isMouseDown = false;
                    }
                    pictureCanvas.Refresh();
                    break;
                default:
                    break;
            }
        }

        private void pictureCanvas_MouseMove(object sender, MouseEventArgs e)
        {
            // ptCurrent is updated even with no button held, so it always holds the last position
            // seen over the canvas.
            ptCurrent = e.Location;
            statusMainPosition.Text = e.Location.ToString();

            if (isMouseDown)
                if (previewObject != null)
                    previewObject.ObjectRectangle = new Rectangle(
                        Math.Min(ptStart.X, ptCurrent.X), Math.Min(ptStart.Y, ptCurrent.Y),
                        Math.Abs(ptStart.X - ptCurrent.X), Math.Abs(ptStart.Y - ptCurrent.Y));

            pictureCanvas.Refresh();
        }

        private void pictureCanvas_MouseUp(object sender, MouseEventArgs e)
        {
            if (isMouseDown)
            {
                switch (Mode)
                {
                    case WorkingMode.Draw:
                        if (previewObject != null)
                        {
                            // Commits the preview as drawn. Without any mouse movement it is added
                            // with whatever rectangle it already had.
                            document.Items.Add(previewObject);
                            previewObject = null;
                        }
                        break;
                    case WorkingMode.Select:
                        // Uses ptCurrent from the last MouseMove rather than the MouseUp location.
                        Rectangle frameRect = new Rectangle(
                            Math.Min(ptStart.X, ptCurrent.X), Math.Min(ptStart.Y, ptCurrent.Y),
                            Math.Abs(ptStart.X - ptCurrent.X), Math.Abs(ptStart.Y - ptCurrent.Y));

                        foreach (VisualObject vo in document.Items)
                            vo.Selected = vo.HitTest(frameRect);

                        break;
                    default:
                        break;
                }
            }

            // Cleared in every case, which ends any drag even when MouseDown already cleared it.
            isMouseDown = false;
            pictureCanvas.Refresh();
        }

        private void pictureCanvas_MouseLeave(object sender, EventArgs e)
        {
            statusMainPosition.Text = string.Empty;
        }

        private void paletteMain_SwatchClick(object sender, EventArgs e)
        {
            // New brush and pen instances replace the old ones. Shapes created later receive
            // these, while existing shapes keep the ones they were built with.
            objectBrush = new SolidBrush(paletteMain.FillColor);
            objectPen = new Pen(paletteMain.LineColor);

            statusMainColor.Invalidate();
        }

        private void statusMainColor_Paint(object sender, PaintEventArgs e)
        {
            Rectangle rectFill = statusMainColor.ContentRectangle;
            // Shrinks the label area by one pixel on each side so the 2-pixel outline stays inside
            // the label.
            rectFill.Inflate(-1, -1);
            e.Graphics.FillRectangle(objectBrush, rectFill);
            using (Pen penLine = new Pen(paletteMain.LineColor, 2))
                e.Graphics.DrawRectangle(penLine, rectFill);
        }
    }
}

/*
 * Shows a vertical strip of color swatches and tracks two colors. A left click on a swatch makes
 * its color the fill color, and a right click makes it the line color. Every mouse-up on a swatch
 * raises SwatchClick, so the host can reread FillColor and LineColor. Fill starts as Transparent
 * and line as Black.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace VisualEditor
{
    public class PaletteControl : UserControl
    {
        private Panel pnlPalette;
        private Panel pnlColorSwatch;

        public Color FillColor
        {
            get { return fillColor; }
        }
        public Color LineColor
        {
            get { return lineColor; }
        }

        #region Designer code
        private IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.pnlPalette = new System.Windows.Forms.Panel();
            this.pnlColorSwatch = new System.Windows.Forms.Panel();
            this.SuspendLayout();
            // 
            // pnlPalette
            // 
            this.pnlPalette.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlPalette.Location = new System.Drawing.Point(0, 21);
            this.pnlPalette.Name = "pnlPalette";
            this.pnlPalette.Size = new System.Drawing.Size(20, 502);
            this.pnlPalette.TabIndex = 2;
            // 
            // pnlColorSwatch
            // 
            this.pnlColorSwatch.BackColor = System.Drawing.Color.Transparent;
            this.pnlColorSwatch.BackgroundImage = global::VisualEditor.Properties.Resources.DeleteHS;
            this.pnlColorSwatch.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.pnlColorSwatch.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pnlColorSwatch.Dock = System.Windows.Forms.DockStyle.Top;
            this.pnlColorSwatch.Location = new System.Drawing.Point(0, 0);
            this.pnlColorSwatch.Name = "pnlColorSwatch";
            this.pnlColorSwatch.Size = new System.Drawing.Size(20, 21);
            this.pnlColorSwatch.TabIndex = 0;
            this.pnlColorSwatch.MouseUp += pnlColorSwatch_MouseUp;
            // 
            // PaletteControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.pnlPalette);
            this.Controls.Add(this.pnlColorSwatch);
            this.Name = "PaletteControl";
            this.Size = new System.Drawing.Size(20, 523);
            this.ResumeLayout(false);

        }

        #endregion
        private Color fillColor;
        private Color lineColor;

        private List<Panel> colorSwatches;

        public delegate void OnSwatchClick(object sender, EventArgs e);

        private OnSwatchClick swatchPress;

        public PaletteControl()
        {
            InitializeComponent();

            fillColor = Color.Transparent;
            lineColor = Color.Black;

            colorSwatches = new List<Panel>();
            AddColorSwatch(Color.Black);
            // Adds nine grays from (25,25,25) up to (225,225,225) in steps of 25. With black,
            // white and twelve named colors, the strip holds 23 swatches.
            for (int i = 1; i <= 9; i++)
                AddColorSwatch(Color.FromArgb(i * 25, i * 25, i * 25));

            AddColorSwatch(Color.White);
            AddColorSwatch(Color.Red);
            AddColorSwatch(Color.Green);
            AddColorSwatch(Color.Blue);
            AddColorSwatch(Color.Cyan);
            AddColorSwatch(Color.Magenta);
            AddColorSwatch(Color.Yellow);
            AddColorSwatch(Color.Gold);
            AddColorSwatch(Color.Coral);
            AddColorSwatch(Color.Tan);
            AddColorSwatch(Color.Turquoise);
            AddColorSwatch(Color.Navy);
            AddColorSwatch(Color.OldLace);
        }

        public void AddColorSwatch(Color color)
        {
            Panel pnl = new Panel();
            pnl.Left = 0;
            // Swatches are placed 20 pixels apart but are 21 tall, so neighboring borders overlap
            // by one pixel. The 23rd swatch (index 22) spans 440 to 461.
            pnl.Top = colorSwatches.Count * 20;
            pnl.Size = new Size(20, 21);
            pnl.BackColor = color;
            pnl.MouseUp += new MouseEventHandler(pnlColorSwatch_MouseUp);
            pnl.BorderStyle = BorderStyle.FixedSingle;

            pnl.Parent = pnlPalette;

            colorSwatches.Add(pnl);
        }

        private void pnlColorSwatch_MouseUp(object sender, MouseEventArgs e)
        {
            Panel pnl = (Panel)sender;
            // Buttons other than left and right change neither color but still fall through to
            // raise the event.
            switch (e.Button)
            {
                case MouseButtons.Left:
                    fillColor = pnl.BackColor;
                    break;
                case MouseButtons.Right:
                    lineColor = pnl.BackColor;
                    break;
                default:
                    break;
            }
            swatchPress(this, new EventArgs());
        }

        /// <summary>
        /// Forwards subscriptions to the private swatchPress delegate, which pnlColorSwatch_MouseUp
        /// invokes.
        /// </summary>
        public event OnSwatchClick SwatchClick
        {
            add { swatchPress += value; }
            remove { swatchPress -= value; }
        }
    }
}

/*
 * Draws a horizontal level bar whose fill is split at two thresholds into green, yellow and red
 * parts, with four labels along its bottom edge. Setting Value, Maximum or a threshold stores the
 * number and calls Invalidate, so the Paint handler redraws later. The handler places the labels,
 * then draws the frame and one to three segments, each helper mapping values to pixels through
 * ToPixels against Maximum and the bar width.
 */
using System.Windows.Forms;
using System.Drawing;

namespace App.Burning {
    public partial class LevelGaugeControl : UserControl {
        /// <summary>
        /// All levels share Maximum's units. With the defaults, 88 and 100 fall at about 79% and
        /// 89% of the bar. borderWidth is both the frame pen width and the inset of every fill.
        /// </summary>
        private int currentValue = 0;
        private int maximum = 112;
        private int midThreshold = 100;
        private int lowThreshold = 88;
        private int borderWidth = 2;

        public LevelGaugeControl() {
            InitializeComponent();
        }


        public int Value {
            get {
                return currentValue;
            }
            // No range check here. Values above Maximum are clipped only when the red part is
            // drawn, and values below zero are not clipped.
            set {
                currentValue = value;
                Invalidate();
            }
        }

        public int Maximum {
            get {
                return maximum;
            }
            set {
                maximum = value;
                Invalidate();
            }
        }

        public int LowThreshold {
            get {
                return lowThreshold;
            }
            set {
                lowThreshold = value;
                Invalidate();
            }
        }

        public int MidThreshold {
            get {
                return midThreshold;
            }
            set {
                midThreshold = value;
                Invalidate();
            }
        }

        /// <summary>
        /// Text changes reach only the label. Its position is recomputed the next time the gauge
        /// paints, so wider text is re-centred then.
        /// </summary>
        public string MinText {
            get {
                return minLabel.Text;
            }
            set {
                minLabel.Text = value;
            }
        }

        public string LowText {
            get {
                return lowLabel.Text;
            }
            set {
                lowLabel.Text = value;
            }
        }

        public string MidText {
            get {
                return midLabel.Text;
            }
            set {
                midLabel.Text = value;
            }
        }

        public string MaxText {
            get {
                return maxLabel.Text;
            }
            set {
                maxLabel.Text = value;
            }
        }

        private void LevelGaugeControl_Paint(object sender, PaintEventArgs e) {
            Rectangle client;
            int width;
            int height;
            client = ClientRectangle;
            width = client.Width;
            height = client.Height;
            int labelHeight;
            labelHeight = minLabel.Height;
            int lowX;
            int midX;
            // Label marks use the full client width, while the drawing helpers use the bar width,
            // which is 2 * borderWidth narrower. With a 580-pixel client, lowX = (int)(88 / 112.0
            // * 580) = 455 and midX = 517, and each label is centred on that x.
            lowX = ToPixels(lowThreshold, maximum, width);
            midX = ToPixels(midThreshold, maximum, width);
            minLabel.Left = 0;
            minLabel.Top = height - labelHeight;
            lowLabel.Left = lowX - lowLabel.Width / 2;
            lowLabel.Top = height - labelHeight;
            midLabel.Left = midX - midLabel.Width / 2;
            midLabel.Top = height - labelHeight;
            maxLabel.Left = width - maxLabel.Width;
            maxLabel.Top = height - labelHeight;
            {
                int barLeft;
                int barTop,
                    barWidth,
                    barHeight;
                barLeft = borderWidth;
                barTop = borderWidth;
                barWidth = width - borderWidth * 2;
                // Leaves the bottom labelHeight pixels free for the labels.
                barHeight = height - labelHeight - borderWidth * 2;
                Rectangle barRect;
                barRect = new Rectangle(barLeft, barTop, barWidth, barHeight);
                DrawFrame(barRect, e.Graphics);
                // Lower segments are drawn full up to their threshold before the next one starts.
                // For Value 95, green reaches 88 and yellow covers 88 to 95.
                if (currentValue <= lowThreshold) {
                    DrawLowSegment(currentValue, barRect, e.Graphics);
                }
                else if (currentValue > lowThreshold && currentValue <= midThreshold) {
                    DrawLowSegment(lowThreshold, barRect, e.Graphics);
                    DrawMidSegment(currentValue, barRect, e.Graphics);
                }
                else {
                    DrawLowSegment(lowThreshold, barRect, e.Graphics);
                    DrawMidSegment(midThreshold, barRect, e.Graphics);
                    DrawHighSegment(currentValue, barRect, e.Graphics);
                }
            }
        }

        /// <summary>
        /// Fills the bar light gray and outlines it in black at borderWidth. It then draws a dashed
        /// line at the low threshold and a solid line at the mid threshold. The brush and pen are
        /// created on each paint and disposed here.
        /// </summary>
        private void DrawFrame(Rectangle bounds, Graphics graphics) {
            int top;
            int left;
            int width;
            int height;
            top = bounds.Top;
            left = bounds.Left;
            width = bounds.Width;
            height = bounds.Height;
            int lowX;
            int midX;
            lowX = ToPixels(lowThreshold, maximum, width);
            midX = ToPixels(midThreshold, maximum, width);
            Brush background;
            background = new SolidBrush(Color.LightGray);
            graphics.FillRectangle(background, bounds);
            background.Dispose();
            {
                Rectangle frame;
                frame = new Rectangle(left, top, width, height);
                Pen pen;
                pen = new Pen(Color.Black, borderWidth);
                pen.DashStyle = System.Drawing.Drawing2D.DashStyle.Solid;
                graphics.DrawRectangle(pen, frame);
                pen.DashStyle = System.Drawing.Drawing2D.DashStyle.Dash;
                graphics.DrawLine(pen, new Point(left + lowX, top), new Point(left + lowX, top + height));
                pen.DashStyle = System.Drawing.Drawing2D.DashStyle.Solid;
                graphics.DrawLine(pen, new Point(left + midX, top), new Point(left + midX, top + height));
                pen.Dispose();
            }
        }

        /// <summary>
        /// Fills from the left inset, capped at lowX - 2 * borderWidth so green stops before the
        /// dashed mark. With a 576-pixel bar, lowX = 452 and the cap is 448, so level 50 gives 257
        /// pixels.
        /// </summary>
        private void DrawLowSegment(int level, Rectangle bounds, Graphics graphics) {
            int top;
            int left;
            int width;
            int height;
            top = bounds.Top;
            left = bounds.Left;
            width = bounds.Width;
            height = bounds.Height;
            int lowX;
            int fillWidth;
            lowX = ToPixels(lowThreshold, maximum, width);
            fillWidth = ToPixels(level, maximum, width);
            if (fillWidth > lowX - borderWidth * 2) {
                fillWidth = lowX - borderWidth * 2;
            }
            {
                Brush brush;
                brush = new SolidBrush(Color.LightGreen);
                Rectangle fill;
                fill = new Rectangle(left + borderWidth, top + borderWidth, fillWidth, height - borderWidth * 2);
                graphics.FillRectangle(brush, fill);
                brush.Dispose();
            }
        }

        /// <summary>
        /// The width comes from level - LowThreshold, and the fill starts just right of lowX,
        /// capped so it ends before midX. With a 576-pixel bar, lowX = 452 and midX = 514, so level
        /// 95 gives 36 pixels, under the cap of 58.
        /// </summary>
        private void DrawMidSegment(int level, Rectangle bounds, Graphics graphics) {
            int top;
            int left;
            int width;
            int height;
            top = bounds.Top;
            left = bounds.Left;
            width = bounds.Width;
            height = bounds.Height;
            int lowX;
            int midX;
            int fillWidth;
            lowX = ToPixels(lowThreshold, maximum, width);
            midX = ToPixels(midThreshold, maximum, width);
            fillWidth = ToPixels(level - lowThreshold, maximum, width);
            if (fillWidth > midX - lowX - borderWidth * 2) {
                fillWidth = midX - lowX - borderWidth * 2;
            }
            {
                Brush brush;
                brush = new SolidBrush(Color.LightYellow);
                Rectangle fill;
                fill = new Rectangle(left + lowX + borderWidth, top + borderWidth, fillWidth, height - borderWidth * 2);
                graphics.FillRectangle(brush, fill);
                brush.Dispose();
            }
        }

        private void DrawHighSegment(int level, Rectangle bounds, Graphics graphics) {
            // Clipping to Maximum first keeps an oversized Value from being scaled past the bar.
            if (level > maximum) {
                level = maximum;
            }
            int top;
            int left;
            int width;
            int height;
            top = bounds.Top;
            left = bounds.Left;
            width = bounds.Width;
            height = bounds.Height;
            int midX;
            int fillWidth;
            midX = ToPixels(midThreshold, maximum, width);
            // With a 576-pixel bar and midX = 514, level 112 gives (int)(12 / 112.0 * 576) = 61,
            // cut to the cap 576 - 514 - 4 = 58.
            fillWidth = ToPixels(level - midThreshold, maximum, width);
            if (fillWidth > width - midX - borderWidth * 2) {
                fillWidth = width - midX - borderWidth * 2;
            }
            {
                Brush brush;
                brush = new SolidBrush(Color.Red);
                Rectangle fill;
                fill = new Rectangle(left + midX + borderWidth, top + borderWidth, fillWidth, height - borderWidth * 2);
                graphics.FillRectangle(brush, fill);
                brush.Dispose();
            }
        }

        /// <summary>
        /// Casts to double so the division is not integer division, then truncates toward zero. For
        /// example, amount 7, total 112 and length 576 give 36.
        /// </summary>
        private int ToPixels(int amount, int total, int length) {
            return (int)((double)amount / total * length);
        }
    }
}

/*
 * A user control that draws a scaled outline of a rectangular or circular cross-section and places
 * one AirVelocityMeasurePoint control on it for each point to be measured. Each SetUp method lays
 * out the bottom info panel, finds one pixels-per-unit ratio by narrowing the drawing width until
 * the scaled height fits above the panel, then creates points with IDs from 0 upward, adds them to
 * Controls and _measurepoints, and selects ID 0. Selection reaches SelectPoint from point clicks
 * or from MoveNext and MoveBack, and updates _selectedavp and the info label. The Measure link
 * reads an air speed sensor through the action processor in an averaging dialog, stores the result
 * on the selected point, and raises AirVelocityMeasureClicked. Unit codes must be set before a
 * SetUp call, because each point copies them when it is created.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using static com.PrineRex.Analysis.DuctCal;
using com.PrineRex.Utilities;

namespace com.PrineRex.WolfSenseUserInterface 
{
	/// <summary>
	/// Summary description for AirVelocityMeasurementGrid.
	/// </summary>
    public class AirVelocityMeasurementGrid : System.Windows.Forms.UserControl
    {
        /// <summary>
        /// The small font set here is replaced with the regular font when a SetUp method calls
        /// ArrangeLabels.
        /// </summary>
        public AirVelocityMeasurementGrid() {
            // This call is required by the Windows.Forms Designer.
            InitializeComponent();
            labelInfo.Font = FontManager.GetFont(FontManager.FontSize.Small);
		}
        #region Properties
        /// <summary>
        /// Stays null until ActionProcessor is set; without it, Measure only shows the "select a
        /// point" message.
        /// </summary>
        private WolfActionProcessor _actionprocessor;
        /// <summary>
        /// The pixels per real unit for each axis, set by SetControlSizeFromReal and used by
        /// ConvertRealToPixels.
        /// </summary>
        private double _x_realtopixel;
        private double _y_realtopixel;
        /// <summary>
        /// The pixel offsets that centre the scaled drawing inside the control.
        /// </summary>
        private int _x_pad;
        private int _y_pad;
        private double _pixels_w_d;
        private double _pixels_h_d;
        /// <summary>
        /// Copied into each point's Data when it is created, so later changes affect only sensor
        /// queries, unit names and points created afterwards.
        /// </summary>
        private int _velocityunit = UnitsLib.UTCMPS;
        private int _lengthunit = UnitsLib.ULCM;
        /// <summary>
        /// Holds AirVelocityMeasurePoint objects in creation order.
        /// </summary>
        private ArrayList _measurepoints = new ArrayList();
        private int _gridcount;
        private int _avgsecs;
        /// <summary>
        /// The width of the drawn area, and its height plus the info panel height; the paint
        /// handler subtracts the panel height again.
        /// </summary>
        private Size _realgridsize = new Size(0, 0);
        
        /// <summary>
        /// Set only by the equal-area and hood setups; the other setups leave any earlier value.
        /// </summary>
        private double _gridsize;
        private int _measurepointcursor = 0;
        /// <summary>
        /// Set only by SetUpRectLogLinearGrid, and makes Paint draw an ellipse, not a rectangle.
        /// </summary>
        private bool _iscircle = false;
        /// <summary>
        /// The point that Measure writes to and that MoveNext and MoveBack start from; it stays
        /// null until a point is selected.
        /// </summary>
        private AirVelocityMeasurePoint _selectedavp;

        /// <summary>
        /// -1 means no sensor has been found yet. After the first successful probe, the code found
        /// is cached, so later measurements skip the search.
        /// </summary>
        private int _airspeedsensor = -1;

        public int VelocityUnitCode
        {
            get
            {
                return _velocityunit;
            }
            set
            {
                _velocityunit = value;
            }
        }
        public int LengthUnitCode
        {
            get
            {
                return _lengthunit;
            }
            set
            {
                _lengthunit = value;
            }
        }

        public WolfActionProcessor ActionProcessor 
        {
            set 
            {
                _actionprocessor = value;
            } // set
        } // prop WolfActionProcessor

        /// <summary>
        /// For example, with a pad of 22 and a scale of 1.95, the real point (10, 20) maps to pixel
        /// (41, 39); the fractional parts are truncated.
        /// </summary>
        private Point ConvertRealToPixels(double x, double y)
        {
            int px = _x_pad + (int)(x * _x_realtopixel);
            int py = _y_pad + (int)(y * _y_realtopixel);
            return new Point(px, py);
        }
        /// <summary>
        /// Keeps the aspect ratio r = realy/realx, and for up to 100 passes lowers the pixel width
        /// by one until both width and height fit the whole control. For a 240x156 control and a
        /// real size of 100x80, r is 0.8, the width falls from 240 to 195, the height becomes 156,
        /// the pads are 22 and 0, and both scales are 1.95. Returns false, leaving the pads and
        /// scales untouched, if no fit is found within 100 steps.
        /// </summary>
        public bool SetControlSizeFromReal(double realx, double realy)
        {
            double r = realy / realx;

            bool fits = true;

            int loops = 0;

            _pixels_w_d = (double)this.Width;

            for (int i = 0; i < 100; i++)
            {
                fits = true;

                _pixels_h_d = r * _pixels_w_d;

                int w = (int)_pixels_w_d;
                int h = (int)_pixels_h_d;

                if (w > this.Width || h > this.Height)
                {
                    fits = false;
                    _pixels_w_d = _pixels_w_d - 1d;
                }

                if (fits)
                    break;

                loops++;
            }

            if (!fits)
                return false;

            _x_pad = (this.Width - (int)_pixels_w_d) / 2;
            _y_pad = (this.Height - (int)_pixels_h_d) / 2;

            _x_realtopixel = _pixels_w_d / realx;
            _y_realtopixel = _pixels_h_d / realy;


            return true;
        }
        public int NumberOfGrids
        {
            get
            {
                return _gridcount;
            }
        }
        public int AverageSeconds
        {
            get
            {
                return _avgsecs;
            }
            set
            {
                _avgsecs = value;
            }
        }

        public double GridSize
        {
            get
            {
                return _gridsize;
            }
        }
        #endregion

        #region SetUpEqualAreaGrid
        /// <summary>
        /// The info label takes three quarters of the control width, and the Measure link is
        /// centred in a rectangle one quarter of the panel wide that starts where the label ends.
        /// </summary>
        private void ArrangeLabels()
        {
            panelInfo.Width = this.Width;
            panelInfo.Dock = DockStyle.Bottom;
            labelInfo.Font = FontManager.GetFont(FontManager.FontSize.Regular);
            int labelsize = (int) (this.ClientSize.Width * 0.75);
            labelInfo.Width = labelsize;
            labelInfo.Height = panelInfo.Height;
            labelInfo.Location = new Point(0, 0);

            Rectangle r = new Rectangle(labelInfo.Width, 0, panelInfo.Width / 4, panelInfo.Height);

            LayoutGrid.CenterControlinRectangle(linkLabelMeasure, r);
        }
        /// <summary>
        /// Points start at (ha, va) in real units and step by hb across and vb down, for hnum
        /// columns by vnum rows, and all are scaled with one ratio so the shape keeps its
        /// proportions.
        /// </summary>
        public void SetUpEqualAreaGrid(double realx, double realy, double ha, double hb, int hnum, double va, double vb, int vnum)
		{
            ArrangeLabels();

            _gridcount = 0;

            double panelw = (double)this.Width;
            double panelh = (double)this.Height - panelInfo.Height;
            double panelratio = 0d;

            bool fits = false;

            int loops = 0;

            int panelHeight = 0;

            // Narrows the width by 2 pixels per pass, for up to 99 passes, until the scaled height
            // is below the space above the panel. For a 240x156 control with a 41-pixel panel (115
            // pixels free) and a real size of 100x60, the width ends at 190, the ratio at 1.9 and
            // the height at 114. If it never fits, the last ratio is used anyway.
            for (int i = 0; i < 99; i++)
            {
                panelratio = panelw / realx;

                panelHeight = (int)(realy * panelratio);

                if (panelHeight < panelh)
                {
                    fits = true;
                }
                else
                {
                    panelw = panelw - 2;
                }
                if (fits)
                    break;

                loops--;
            }

            _realgridsize = new Size((int) panelw, panelHeight + panelInfo.Height);
            // A location of pixel minus 8 and a size of 16 put the centre of each 16x16 marker on
            // the point's scaled position.
            int ptw = 18;
            int pth = 18;
            double x = 0d;
            double y = 0d;

            y = va;
            // The points are row-major, so IDs run across each row first and x restarts at ha on
            // every row.
            for (int yy = 0; yy < vnum; yy++)
            {
                x = ha;
                for (int xx = 0; xx < hnum; xx++)
                {
                    double px = panelratio * x;
                    double py = panelratio * y;

                    int iptx = (int)px;
                    int ipty = (int)py;

                    AirVelocityMeasurePoint pt = new AirVelocityMeasurePoint();
                    pt.Data.VelocityUnits = _velocityunit;
                    pt.Location = new Point(iptx + 1 - ptw / 2, ipty + 1 - pth / 2);
                    pt.Size = new Size(ptw - 2, pth - 2);
                    // Called after Size is set, so the one-pixel shrink applies to the 16-pixel
                    // marker.
                    pt.EnsureItFitsOnScreen(_realgridsize);
                    pt.ID = _gridcount;
                    // Setting both flags sets the initial wheat colour.
                    pt.Select = false;
                    pt.Measured = false;
                    pt.Data.X = x;
                    pt.Data.Y = y;
                    pt.Data.PositionUnits = _lengthunit;
                    pt.MeasurePointClicked += new MeasurePointClickedHandler(pt_MeasurePointClicked);
                    this.Controls.Add(pt);
                    _measurepoints.Add(pt);
                    _gridcount++;

                    x = x + hb;
                }
                y = y + vb;
            }

            // SelectPoint(0) below replaces this text with the first point's position whenever a
            // point exists.
            labelInfo.Text = "Grids: " + hb.ToString("N1") + " x " + vb.ToString("N1");
            // Only the horizontal spacing is recorded as the grid size.
            _gridsize = hb;

            // select the first one
            SelectPoint(0);
        }

        /// <summary>
        /// Lays out a circle with the given diameter, whose points come as DuctCalDataCoord
        /// entries. Each point stores rotation and depth, not X and Y, so its Data position comes
        /// from those fields. The label text is not set here.
        /// </summary>
        public void SetUpRectLogLinearGrid(double realdiam, ArrayList points)
        {
            ArrangeLabels();

            _gridcount = 0;

            _iscircle = true;

            double realx = realdiam;
            double realy = realdiam;

            double panelw = (double)this.Width;
            double panelh = (double)this.Height - panelInfo.Height;
            double panelratio = 0d;

            bool fits = false;

            int loops = 0;

            int panelHeight = 0;

            // Uses the same width-narrowing fit as SetUpEqualAreaGrid, with the diameter as both
            // real dimensions.
            for (int i = 0; i < 99; i++)
            {
                panelratio = panelw / realx;

                panelHeight = (int)(realy * panelratio);

                if (panelHeight < panelh)
                {
                    fits = true;
                }
                else
                {
                    panelw = panelw - 2;
                }
                if (fits)
                    break;

                loops--;
            }

            _realgridsize = new Size((int)panelw, panelHeight + panelInfo.Height);
            int ptw = 18;
            int pth = 18;
            double x = 0d;
            double y = 0d;

            for (int i = 0; i < points.Count; i++)
            {
                // An element of any other type throws InvalidCastException.
                DuctCalDataCoord point = (DuctCalDataCoord) points[i];
                x = point.x;
                y = point.y;

                double px = panelratio * x;
                double py = panelratio * y;

                int iptx = (int)px;
                int ipty = (int)py;

                AirVelocityMeasurePoint pt = new AirVelocityMeasurePoint();
                pt.Data.VelocityUnits = _velocityunit;
                pt.Location = new Point(iptx + 1 - ptw / 2, ipty + 1 - pth / 2);
                pt.ID = _gridcount;
                pt.Size = new Size(ptw - 2, pth - 2);
                pt.EnsureItFitsOnScreen(_realgridsize);
                pt.Select = false;
                pt.Measured = false;
                pt.Data.PositionUnits = _lengthunit;
                pt.Data.Rotation = point.degree;
                pt.Data.Depth = point.depth;

                pt.MeasurePointClicked += new MeasurePointClickedHandler(pt_MeasurePointClicked);
                this.Controls.Add(pt);
                _measurepoints.Add(pt);
                _gridcount++;
            }

            // select the first one
            SelectPoint(0);
        }
        /// <summary>
        /// xpoints and ypoints hold fractions of the width and height; every pair is combined, row
        /// by row, so there are xpoints.Count times ypoints.Count points.
        /// </summary>
        public void SetUpRectLogTGrid(double realx, double realy, ArrayList xpoints, ArrayList ypoints)
        {
            ArrangeLabels();

            _gridcount = 0;

            double panelw = (double)this.Width;
            double panelh = (double)this.Height - panelInfo.Height;
            double panelratio = 0d;

            bool fits = false;

            int loops = 0;

            int panelHeight = 0;

            for (int i = 0; i < 99; i++)
            {
                panelratio = panelw / realx;

                panelHeight = (int)(realy * panelratio);

                if (panelHeight < panelh)
                {
                    fits = true;
                }
                else
                {
                    panelw = panelw - 2;
                }
                if (fits)
                    break;

                loops--;
            }

            _realgridsize = new Size((int)panelw, panelHeight + panelInfo.Height);

            int ptw = (int)(panelw / xpoints.Count);
            int pth = (int)((double)(panelHeight + panelInfo.Height) / (double)ypoints.Count);
            // A fixed 18-pixel size is used, as in the other centred layouts.
            ptw = 18;
            pth = 18;
            double x = 0d;
            double y = 0d;
            for (int yy = 0; yy < ypoints.Count; yy++)
            {
                for (int xx = 0; xx < xpoints.Count; xx++)
                {
                    // The unboxing cast needs boxed doubles; a boxed int element throws
                    // InvalidCastException.
                    double xval = (double) xpoints[xx];
                    double yval = (double) ypoints[yy];
                    x =  xval * realx;
                    y =  yval * realy;

                    double px = panelratio * x;
                    double py = panelratio * y;

                    int iptx = (int)px;
                    int ipty = (int)py;

                    AirVelocityMeasurePoint pt = new AirVelocityMeasurePoint();
                    pt.Data.VelocityUnits = _velocityunit;
                    pt.Location = new Point(iptx + 1 - ptw / 2, ipty + 1 - pth / 2);
                    pt.ID = _gridcount;
                    pt.Size = new Size(ptw - 2, pth - 2);
                    pt.EnsureItFitsOnScreen(_realgridsize);
                    pt.Select = false;
                    pt.Measured = false;
                    pt.Data.PositionUnits = _lengthunit;
                    pt.Data.X = x;
                    pt.Data.Y = y;

                    pt.MeasurePointClicked += new MeasurePointClickedHandler(pt_MeasurePointClicked);
                    this.Controls.Add(pt);
                    _measurepoints.Add(pt);
                    _gridcount++;
                }
            }

            // The label is cleared, and SelectPoint(0) then fills it with the first point's
            // position if there is one.
            labelInfo.Text = "";

            // select the first one
            SelectPoint(0);
        }

        /// <summary>
        /// Covers the rectangle with square cells whose size and offsets come from
        /// Rectangle_EqualGrids, called with max before min. Each marker fills its cell, not a dot,
        /// and its Data X/Y is the cell centre.
        /// </summary>
        public void SetUpHoodCalGrid(double realx, double realy, double min, double max)
        {
            ArrangeLabels();

            _gridcount = 0;

            double x;
            double y;

            GridCalcs gridcalcs = CreateAirVelocityMeasurePoints.Rectangle_EqualGrids(realx, realy, max, min);
            // With zero points, only the error text is shown and no markers are created, so
            // SelectPoint(0) finds nothing to select.
            if (gridcalcs.points > 0)
            {
                x = gridcalcs.xoff;
                y = gridcalcs.yoff;
                double gridsize = gridcalcs.gridsize;

                double panelw = (double)this.Width;
                double panelh = (double)this.Height - panelInfo.Height;
                double panelratio = 0d;

                bool fits = false;

                int loops = 0;

                int panelHeight = 0;

                for (int i = 0; i < 99; i++)
                {
                    panelratio = panelw / realx;

                    panelHeight = (int)(realy * panelratio);

                    if (panelHeight < panelh)
                    {
                        fits = true;
                    }
                    else
                    {
                        panelw = panelw - 2;
                    }
                    if (fits)
                        break;

                    loops--;
                }

                _realgridsize = new Size((int)panelw, panelHeight + panelInfo.Height);

                // The marker is one cell wide less 2 pixels. For a gridsize of 10 and a ratio of
                // 1.9, that gives 19, a 17x17 control one pixel in from the cell's top-left
                // corner, leaving a 2-pixel gap between neighbours.
                int ptw = (int)(panelratio * gridsize);
                int pth = (int)(panelratio * gridsize);
                // The floor of 3 keeps the marker at least 1x1 after 2 pixels are taken off.
                if (ptw < 3)
                    ptw = 3;
                if (pth < 3)
                    pth = 3;
            
            
                // Only whole cells are placed. For realy 50, yoff 5 and gridsize 10, rows start at
                // 5, 15, 25 and 35, and 45 stops the loop. x is reset to xoff after each row.
                while (y <= (realy - gridsize))
                {
                    while (x <= (realx - gridsize))
                    {
                        double px = panelratio * x;
                        double py = panelratio * y;

                        int iptx = (int)px;
                        int ipty = (int)py;

                        AirVelocityMeasurePoint pt = new AirVelocityMeasurePoint();
                        pt.Data.VelocityUnits = _velocityunit;
                        pt.Location = new Point(iptx + 1, ipty + 1);
                        pt.ID = _gridcount;
                        pt.Size = new Size(ptw - 2, pth - 2);
                        pt.Select = false;
                        pt.Measured = false;
                        pt.Data.PositionUnits = _lengthunit;
                        pt.Data.X = x + gridsize / 2;
                        pt.Data.Y = y + gridsize / 2;

                        pt.MeasurePointClicked += new MeasurePointClickedHandler(pt_MeasurePointClicked);
                        this.Controls.Add(pt);
                        _measurepoints.Add(pt);
                        _gridcount++;

                        x = x + gridcalcs.gridsize;
                    }
                    y = y + gridcalcs.gridsize;
                    x = gridcalcs.xoff;
                }

                // N0 rounds the grid size to a whole number; SelectPoint(0) then replaces this
                // text when points exist.
                labelInfo.Text = "Grid size = " + gridsize.ToString("N0") 
                    + " (" + realx.ToString() + " x " + realy.ToString() + " )";

                _gridsize = gridsize;
            }
            else
            {
                labelInfo.Text = "Unable to compute grid.";
                _gridcount = 0;
            }

            // select the first one
            SelectPoint(0);

        } // SetUpHoodCalGrid
        #endregion

        /// <summary>
        /// Each point raises the event with itself as the sender, so the cast gets the clicked
        /// marker.
        /// </summary>
        private void pt_MeasurePointClicked(object sender, MeasurePointArgs arg)
        {
            SelectPoint((AirVelocityMeasurePoint) sender);
        } // pt_MeasurePointClicked
        /// <summary>
        /// Deselects every point, then selects ap, which must not be null. Each Select set repaints
        /// its marker.
        /// </summary>
        protected void SelectPoint(AirVelocityMeasurePoint ap)
        {
            foreach (AirVelocityMeasurePoint pt in _measurepoints)
            {
                pt.Select = false;
            }
            ap.Select = true;
            _selectedavp = ap;

            DisplayInfo(ap);
        }
        /// <summary>
        /// Selects every point whose ID matches. If none matches, as on an empty grid, all points
        /// end up deselected and _selectedavp and the label stay as they were.
        /// </summary>
        protected void SelectPoint(int id)
        {
            foreach (AirVelocityMeasurePoint pt in _measurepoints)
            {
                if (pt.ID == id)
                {
                    pt.Select = true;
                    _selectedavp = pt;
                    DisplayInfo(pt);
                }
                else
                {
                    pt.Select = false;
                }

            }
        }
        /// <summary>
        /// Before measurement only the position is shown; after measurement, the velocity text
        /// comes first.
        /// </summary>
        private void DisplayInfo(AirVelocityMeasurePoint pt)
        {
            if (pt.Measured)
            {
                labelInfo.Text = pt.Data.VelocityInfo + " at " + pt.Data.Position;
            }
            else
            {
                labelInfo.Text = pt.Data.Position;
            }
        }
        private void AirVelocityMeasurementGrid_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
        {
            Pen pen;
            pen = new Pen(Color.FromArgb(0, 0, 0));

            int lw = 1;

            // The outline uses the stored drawing size, with the panel height and the line width
            // taken off so it stays above the panel.
            if (!_iscircle)
                e.Graphics.DrawRectangle(pen, new Rectangle(0, 0, _realgridsize.Width - 1, _realgridsize.Height - panelInfo.Height - lw));
            else
                e.Graphics.DrawEllipse(pen, new Rectangle(0, 0, _realgridsize.Width - 1, _realgridsize.Height - panelInfo.Height - lw));
        }

        /// <summary>
        /// Returns true for an empty grid.
        /// </summary>
        public bool AllPointsMeasured()
        {
            foreach (AirVelocityMeasurePoint pt in _measurepoints)
            {
                if (!pt.Measured)
                    return false;
            }
            return true;
        }

        /// <summary>
        /// Returns the live list, not a copy.
        /// </summary>
        public ArrayList MeasurePoints
        {
            get
            {
                return _measurepoints;
            }
        }

        #region events
        /// <summary>
        /// Raised only after a reading is accepted and stored on the selected point.
        /// </summary>
        public event AirVelocityMeasureClickedHandler AirVelocityMeasureClicked;

        private void linkLabelMeasure_Click(object sender, System.EventArgs e)
        {
            if (_selectedavp != null && _actionprocessor != null)
            {
                // Tries sensor code 5, then 89, with the current velocity unit; the first that
                // answers OK is cached in _airspeedsensor.
                if (_airspeedsensor < 0)
                {
                    // find the air speed sensor in the current unit 
                    Parameters p;
                    string cmd;

                    p = new Parameters();
                    p.Add("sensor", 5.ToString());
                    p.Add("unit", _velocityunit.ToString());
                    cmd = Function.Encode("Probe", "GetValueBySensorAndUnit", p);
                    if (_actionprocessor.WolfCoreProcessor.SafeFunctionCall(cmd).IsOK)
                        _airspeedsensor = 5;

                    if (_airspeedsensor < 0)
                    {
                        p = new Parameters();
                        p.Add("sensor", 89.ToString());
                        p.Add("unit", _velocityunit.ToString());
                        cmd = Function.Encode("Probe", "GetValueBySensorAndUnit", p);
                        if (_actionprocessor.WolfCoreProcessor.SafeFunctionCall(cmd).IsOK)
                        _airspeedsensor = 89;
                    }
                        
                    if (_airspeedsensor < 0)
                    {
                        labelInfo.Text = "No Air Speed sensor found.";
                        return;
                    }
                }

                Parameters p1 = new Parameters();
                p1.Add("sensor", _airspeedsensor.ToString());
                p1.Add("unit", _velocityunit.ToString());
                string cmd1 = Function.Encode("Probe", "GetValueBySensorAndUnit", p1);
                // The unit name is added to the dialog text after the current value.
                com.PrineRex.Shared.Sensors.Units units = new com.PrineRex.Shared.Sensors.Units();
                string unitname = " " + units.LookupUnitName(_velocityunit);
                GetAveragedReadings gar = new GetAveragedReadings("Averaging readings", "Measure", "Current value = ", unitname);
                gar.AverageSecs = _avgsecs;
                gar.WolfActionProcessor = _actionprocessor;
                gar.WolfCoreCommand = cmd1;
                gar.PositionProbeText = "Position at " + _selectedavp.Data.Position;
                // Status updates are paused while the modal dialog blocks, and resumed once it
                // closes.
                _actionprocessor.SuspendStatusUpdates();
                gar.ShowDialog();
                _actionprocessor.ResumeStatusUpdates();
                if (!gar.CommandResponse.IsOK)
                {
                    labelInfo.Text = "Reading error";
                    return;
                }
                else
                {
                    // Averages outside plus or minus 20000 are treated as read errors, and the
                    // point stays unmeasured.
                    if (gar.Average < -20000 || gar.Average > 20000)
                    {
                        labelInfo.Text = "Reading error";
                        return;
                    }
                }
                // Setting Measured first turns the marker green only when it is deselected, since
                // the point is still selected and stays orange.
                _selectedavp.Measured = true;
                _selectedavp.Data.Velocity = gar.Average;
                _selectedavp.Data.MaxVelocity = gar.MaxValue;
                _selectedavp.Data.MinVelocity = gar.MinValue;

                DisplayInfo(_selectedavp);
                if (AirVelocityMeasureClicked != null)
                {
                    AirVelocityMeasureClicked(this, new AirVelocityMeasureClickedArgs(_selectedavp));
                }
            }
            else
            {
                labelInfo.Text = "Select a point to measure by clicking on it.";
            }
        } // linkLabelMeasure_Click

        #endregion

        #region user moves through grid
        /// <summary>
        /// Moves us to the next grid point and selects it.
        /// </summary>
        /// <returns></returns>
        public DialogResult MoveNext()
        {
            if (_selectedavp != null)
            {
                // Depends on IDs running from 0 to _gridcount minus 1 without gaps. Returns OK at
                // the last point, leaving the selection unchanged, and No after moving or when
                // nothing is selected.
                int nextselected = _selectedavp.ID;
                nextselected++;
                if (nextselected >= _gridcount)
                {
                    return DialogResult.OK;
                }
                SelectPoint(nextselected);
            }
            return DialogResult.No;

        } // MoveNext
        /// <summary>
        /// Moves us to the previous grid point and selects it.
        /// </summary>
        /// <returns></returns>
        public DialogResult MoveBack()
        {
            if (_selectedavp != null)
            {
                // Returns Retry at the first point, leaving the selection unchanged, and No
                // otherwise.
                int nextselected = _selectedavp.ID;
                nextselected--;
                if (nextselected < 0)
                {
                    return DialogResult.Retry;
                }
                SelectPoint(nextselected);
            }
            return DialogResult.No;
        } // MoveBack

        #endregion
        #region windows
        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // The point controls are in Controls, so the base control disposes them along with the
            // rest.
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region Designer generated code
        private System.Windows.Forms.Panel panelInfo;
        private System.Windows.Forms.LinkLabel linkLabelMeasure;
        private System.Windows.Forms.Label labelSpacer;
        private System.Windows.Forms.Label labelInfo;
        private System.ComponentModel.IContainer components = null;

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.panelInfo = new System.Windows.Forms.Panel();
            this.linkLabelMeasure = new System.Windows.Forms.LinkLabel();
            this.labelSpacer = new System.Windows.Forms.Label();
            this.labelInfo = new System.Windows.Forms.Label();
            this.panelInfo.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelInfo
            // 
            this.panelInfo.Controls.Add(this.linkLabelMeasure);
            this.panelInfo.Controls.Add(this.labelSpacer);
            this.panelInfo.Controls.Add(this.labelInfo);
            this.panelInfo.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panelInfo.Location = new System.Drawing.Point(0, 115);
            this.panelInfo.Name = "panelInfo";
            this.panelInfo.Size = new System.Drawing.Size(240, 41);
            this.panelInfo.TabIndex = 0;
            // 
            // linkLabelMeasure
            // 
            this.linkLabelMeasure.Location = new System.Drawing.Point(149, 10);
            this.linkLabelMeasure.Name = "linkLabelMeasure";
            this.linkLabelMeasure.Size = new System.Drawing.Size(59, 20);
            this.linkLabelMeasure.TabIndex = 5;
            this.linkLabelMeasure.TabStop = true;
            this.linkLabelMeasure.Text = "Measure";
            this.linkLabelMeasure.Click += new System.EventHandler(this.linkLabelMeasure_Click);
            // 
            // labelSpacer
            // 
            this.labelSpacer.Dock = System.Windows.Forms.DockStyle.Right;
            this.labelSpacer.Location = new System.Drawing.Point(222, 0);
            this.labelSpacer.Name = "labelSpacer";
            this.labelSpacer.Size = new System.Drawing.Size(18, 41);
            this.labelSpacer.TabIndex = 6;
            // 
            // labelInfo
            // 
            this.labelInfo.Dock = System.Windows.Forms.DockStyle.Left;
            this.labelInfo.Location = new System.Drawing.Point(0, 0);
            this.labelInfo.Name = "labelInfo";
            this.labelInfo.Size = new System.Drawing.Size(136, 41);
            this.labelInfo.TabIndex = 7;
            // 
            // AirVelocityMeasurementGrid
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.panelInfo);
            this.Name = "AirVelocityMeasurementGrid";
            this.Size = new System.Drawing.Size(240, 156);
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.AirVelocityMeasurementGrid_Paint);
            this.panelInfo.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion
        #endregion


        #endregion
    }
    #region AirVelocityMeasureClicked delegate
    /// <summary>
    /// Carries the point that was just measured, in the public field ap.
    /// </summary>
    public class AirVelocityMeasureClickedArgs : EventArgs
    {
        public AirVelocityMeasurePoint ap;
        public AirVelocityMeasureClickedArgs(AirVelocityMeasurePoint a)
        {
            ap = a;
        }
    }
    #endregion
}

/*
 * Holds air velocity readings for measurement points with formatted position and velocity text,
 * and picks an evenly spaced grid of measurement points over a rectangle. Rectangle_EqualGrids
 * tries cell sizes from the maximum downward in 0.5 steps and scores each with UncoveredArea. It
 * discards grids with three or fewer points or 25 percent or more uncovered, sorts the rest with
 * GridWasteSort and returns the first. AirVelocityMeasurementData stores either X/Y or
 * depth/rotation in the same two fields, and Position picks its format by which setters were used.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using com.PrineRex.Analysis;
using com.PrineRex.Shared.Sensors;
using com.PrineRex.Utilities;
using C1.Win.C1Chart;

namespace com.PrineRex.WolfSenseUserInterface
{
	#region Passed data classes - MeasurePointArgs.
	/// <summary>
	/// Event data carrying only an integer ID.
	/// </summary>
	public class MeasurePointArgs : EventArgs
	{
		public int ID;

		public MeasurePointArgs(int id)
		{
			this.ID = id;
		}		
	}

	#endregion
	
	public class AirVelocityMeasurementData
	{
		/// <summary>
		/// Becomes true once Depth or Rotation is set and is never cleared, which switches Position
		/// to the rotation-and-depth format.
		/// </summary>
		private bool _usingrotation = false;
		/// <summary>
		/// double.MinValue marks an unset value; the getters and the Position and VelocityInfo
		/// strings do not check for it.
		/// </summary>
		private double _x = double.MinValue;
		private double _y = double.MinValue;
		private double _velocity = double.MinValue;
		private double _maxvelocity = double.MinValue;
		private double _minvelocity = double.MinValue;
		int _velocityunitcode = UnitsLib.UTCMPS;
		int _positionunitcode = UnitsLib.ULCM;
		
		public AirVelocityMeasurementData()
		{

		}

		public double X
		{
			get
			{
				return _x;	
			}
			set
			{
				_x = value;
			}
		}
		
		/// <summary>
		/// Depth is stored in the same field as X, so setting one overwrites the other.
		/// </summary>
		public double Depth
		{
			get
			{
				return _x;	
			}
			set
			{
				_x = value;
				_usingrotation = true;
			}
		}
		
		public double Y
		{
			get
			{
				return _y;
			}
			set
			{
				_y = value;
			}
		}
		
		/// <summary>
		/// Rotation shares its field with Y, so setting one overwrites the other.
		/// </summary>
		public double Rotation
		{
			get
			{
				return _y;
			}
			set
			{
				_y = value;
				_usingrotation = true;
			}
		}
		
		public double Velocity
		{
			get
			{
				return _velocity;
			}
			set
			{
				_velocity = value;
			}
		}
		
		public double MaxVelocity
		{
			get
			{
				return _maxvelocity;
			}
			set
			{
				_maxvelocity = value;
			}
		}
		
		public double MinVelocity
		{
			get
			{
				return _minvelocity;
			}
			set
			{
				_minvelocity = value;
			}
		}
		
		public int VelocityUnits
		{
			get
			{
				return _velocityunitcode;	
			}
			set
			{
				_velocityunitcode = value;	
			}
		}
		
		public int PositionUnits
		{
			get
			{
				return _positionunitcode;	
			}
			set
			{
				_positionunitcode = value;	
			}
		}
        
		public string Position
		{
			get
			{
				Units units = new Units();

				string distanceunit = units.LookupUnitName(_positionunitcode);

                double r, d, x, y;

                // Rotation is limited to 0 decimals and depth to 2 decimals, giving text such as
                // "45° 12.5 <unit> deep.".
                if (_usingrotation)
                {
                    r = Mathematics.LimitDecimals(this.Rotation, 0);
                    d = Mathematics.LimitDecimals(this.Depth, 2);
					return r.ToString() + "° " + d.ToString() + " " + distanceunit + " deep.";
                }
                else
                {
                    // Both offsets are limited to 2 decimals, giving text such as "3.25 <unit>
                    // RIGHT 1.5 <unit> DOWN".
                    x = Mathematics.LimitDecimals(this.X, 2);
                    y = Mathematics.LimitDecimals(this.Y, 2);
				    return x.ToString() + " " + distanceunit + " RIGHT " + y.ToString() + " " + distanceunit + " DOWN";
                }
			}
		}
		
		public string VelocityInfo
		{
			get
			{
				Units units = new Units();

				string velocityunit = units.LookupUnitName(_velocityunitcode);

				// N2 gives two decimals with current-culture grouping, so 1234.5 becomes
				// "1,234.50" under an en-US culture.
				return this._velocity.ToString("N2") + " " + velocityunit + 
					" (" + this._minvelocity.ToString("N2") + " to " +
					this._maxvelocity.ToString("N2") + ")";
			}
		}
	}

    // GridWasteSort: sort the available grid sizes for the real estate to make the most out of available space
    // 1. sort the grid values by sample count.
    // 2. sort the grid values by percent wasted area e.g. unmeasured.
	public class GridWasteSort : IComparer
	{
        public GridWasteSort()
		{
		}

        /// <summary>
        /// Fewer points sort first, and ties go to the smaller waste percentage, so the first item
        /// after sorting has the smallest qualifying point count.
        /// </summary>
        int IComparer.Compare(object x, object y)
        {
            GridCalcs ix = (GridCalcs)x;
            GridCalcs iy = (GridCalcs)y;
            // first compare only sample counts
            if (ix.points < iy.points) return -1;
            if (ix.points > iy.points) return 1;
            // sequence by unmeasured area percent
            if (ix.waste_percent < iy.waste_percent) return -1;
            if (ix.waste_percent > iy.waste_percent) return 1; 
            return 0;
        }
    }
    
	public class CreateAirVelocityMeasurePoints
	{
		public CreateAirVelocityMeasurePoints()
		{
		}

        static public GridCalcs Rectangle_EqualGrids(double width, double height, double maxgridsize, double mingridsize)
		{
			System.Collections.ArrayList alltrials = new System.Collections.ArrayList();

            // Because this is a do-while loop, at least one trial runs even when maxgridsize is
            // not above mingridsize. mingridsize itself is never tried: max 3 and min 2 try only 3
            // and 2.5.
            double i = maxgridsize;
            do
			{
                alltrials.Add(UncoveredArea(width, height, i));
                i = i - 0.5;
			}
            while (i > mingridsize);

		    // filter these not practical grid sizes
            System.Collections.ArrayList outrs = new System.Collections.ArrayList();

			for (int index = 0; index < alltrials.Count; index++)
			{
                GridCalcs cs = (GridCalcs)alltrials[index];
                // A grid is kept only with more than three points and under 25 percent uncovered
                // area; a zero area gives a NaN percentage, which fails the test.
                if ((cs.points > 3) && (cs.waste_percent < 25))
                {
                    outrs.Add(cs);
                }
			}

			if (outrs.Count > 0)
			{
				// sort by sample count, then by unmeasured area
				outrs.Sort(new GridWasteSort());
				return (GridCalcs)outrs[0];
			}
			else
            {
                // A result with zero points means no trial qualified; its other fields keep their
                // defaults.
                return new GridCalcs() { points = 0 };
            }
        }

        /// <summary>
        /// Worked example: width 10, height 6, gridsize 3 give numrows 3 and numcols 2, so 6
        /// points. xwaste is 1 and ywaste is 0, giving offsets 0.5 and 0. The wasted area is 0·10 +
        /// 1·6 = 6 of 60, or 10 percent.
        /// </summary>
        static protected GridCalcs UncoveredArea(double width, double height, double gridsize)
		{
			double totalarea = width * height;
			
			double numrows = Math.Floor(width / gridsize); // col per row
			double numcols = Math.Floor(height / gridsize);
			
			GridCalcs retobj = new GridCalcs();
			retobj.points = numcols * numrows;
			
			double xwaste = width - (numrows * gridsize);
			double ywaste = height - (numcols * gridsize);
			double xoff = xwaste / 2;
			double yoff = ywaste / 2;
			retobj.xoff = xoff;
			retobj.yoff = yoff;
			retobj.gridsize = gridsize;

            // quantify this wastefulness, for we want to maximize coverage for a given number of points!
			double wastedarea = ywaste * width + xwaste * height;
			retobj.waste_percent = 100 * (wastedarea / totalarea); // zero to 100

			return retobj;
        }
	}

}

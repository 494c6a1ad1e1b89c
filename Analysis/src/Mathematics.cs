/*
 * Static numeric helpers for CO2 readings held in DataTables whose first column is a timestamp and
 * whose other columns are doubles. CompensateAndLogData subtracts an outdoor baseline and takes
 * natural logs, and LinearFit fits a least-squares line using hours since the first row as x.
 * CalculateConfidenceLevelTG scores how well a given line fits, and FindStableCO2 searches for a
 * window of readings that stay within a drift band. The rest round, average or look up tabulated t
 * values, and failure is signalled with false or double.MinValue.
 */
using System;
using System.Data;
using System.Collections;
using com.PrineRex.Utilities;

namespace com.PrineRex.Analysis{
	public class Mathematics{

        public Mathematics(){
		}

		public static System.Data.DataTable CompensateAndLogData(System.Data.DataTable input, double outdoorco2){
			//subtracts outdoor co2 baseline and calculates the natural log of each reading
			System.Data.DataTable output = new System.Data.DataTable(input.TableName);
			//copy schema

			int numcols = input.Columns.Count;
			for(int i = 0; i < numcols; i++){
				System.Data.DataColumn column = input.Columns[i];
				if(i == 0){
					// The first column becomes DateTime and every other column double, whatever
					// the input types were, and the extended properties are copied so the metadata
					// stays with the table.
					output.Columns.Add(column.ColumnName, System.Type.GetType("System.DateTime"));
				}
				else{
					output.Columns.Add(column.ColumnName, System.Type.GetType("System.Double"));
				}
			}
			foreach(object o in input.ExtendedProperties.Keys){
				output.ExtendedProperties.Add(o, input.ExtendedProperties[o]);
			}
			//now do the compensation and logarithm calc with each element
			int numrows = input.Rows.Count;
			for(int r = 0; r < numrows; r++){
				try{
					System.Data.DataRow inputrow = input.Rows[r];
					object[] outputrow = new object[input.Columns.Count];
					bool valid = false;
					outputrow[0] = inputrow[0];
					for(int c = 1; c < numcols; c++){
						// A failed cast, such as on a DBNull cell, throws into the catch below and
						// drops the whole row. With outdoorco2 400, a reading of 1400 gives 1000
						// and ln(1000) ≈ 6.908.
						double val = (double)inputrow[c] - outdoorco2;
						if(val > 0d) valid = true;
						// A difference of zero gives negative infinity and a negative one gives
						// NaN, not an exception, so such cells are stored as those values.
						double value = Math.Log(val);
						outputrow[c] = value;
					}
					// A row is kept when at least one of its readings lies above the baseline.
					if(valid) output.Rows.Add(outputrow);
				}
				catch(Exception){}
			}
			return output;
		}


		public static bool LinearFit(System.Data.DataTable input, out double a, out double b){
			//calculate a and b in the y=ax+b equation
			//input is a 2 column table with datetime rows and double row
			a = 0d;
			b = 0d;
			double x, y;
			double sum_xi = 0;
			double sum_yi = 0;
			double sum_xiyi = 0;
			double sum_xi2 = 0;
			int rows = input.Rows.Count;
			if(rows <= 0) return false;
			DateTime first = DateTime.MinValue;
			for(int i = 0; i < rows; i++){
				DataRow datarow = input.Rows[i];
				DateTime datetime = (DateTime)datarow[0];
				if(i == 0) first = datetime;
				// x is the number of hours since the first row. Rows at 0 h and 1 h with y values
				// 2 and 4 give N 2 and sums x 1, y 6, xy 4, x² 1, so the denominator is 1, a = (8
				// − 6) / 1 = 2 and b = (6 − 4) / 1 = 2.
				x = datetime.Subtract(first).TotalHours;
				y = (double)datarow[1];
				sum_yi += y; ;
				sum_xi += x;
				sum_xiyi += x*y;
				sum_xi2 += x*x;
			}
			double N = rows;
			// A zero denominator, as with a single row or identical timestamps, leaves a and b at
			// zero and returns false.
			if(((N*sum_xi2) - (sum_xi * sum_xi)) != 0){
				a = (((N*sum_xiyi)-(sum_xi*sum_yi))/((N*sum_xi2)-(sum_xi * sum_xi)));
				b = (sum_yi*sum_xi2-sum_xiyi*sum_xi)/((N*sum_xi2)-(sum_xi * sum_xi));
			}
			else{ return false; }
			return true;
		}

		public static double CalculateConfidenceLevelTG(System.Data.DataTable input, double a, double b, double elapsedhours){
			//calculate the confidence level of a linear best fit
			int rows = input.Rows.Count;
			// With fewer than three rows, the n − 2 divisor below would be zero or negative, so
			// double.MinValue is returned instead.
			if(rows < 3) return double.MinValue;
			//degrees of freedom
			double df = rows;
			//-------------------------------------------------
			//calculate the root mean square error
			double x, y;
			double yfit;
			double rmsu = 0;
            DateTime first = DateTime.MinValue;
            for (int i = 0; i < rows; i++)
            {
                DataRow datarow = input.Rows[i];
                DateTime datetime = (DateTime)datarow[0];
                if (i == 0) first = datetime;
                x = datetime.Subtract(first).TotalHours;
                y = (double)datarow[1];
                yfit = a * x + b;
                rmsu += (y - yfit) * (y - yfit);
            }
            // Residual standard error: the square root of the summed squared residuals against y =
            // ax + b, divided by n − 2.
            double rmsu_mean = Math.Sqrt(rmsu / (df - 2));
            //-------------------------------------------------
            //calculate the mean square sample
            double sumsquares = 0;
            for (int i = 0; i < rows; i++)
            {
                DataRow datarow = input.Rows[i];
                DateTime datetime = (DateTime)datarow[0];
                if (i == 0) first = datetime;
                x = datetime.Subtract(first).TotalHours;
                // Squared spread of the x values around the midpoint elapsedhours / 2, with x
                // again measured in hours from the first row.
                sumsquares += (x - (elapsedhours / 2)) * (x - (elapsedhours / 2)); ;
            }
            double mss = Math.Sqrt(sumsquares);
            //calculate the confidence level
            double confidence = 0;
            if (mss != 0)
            {
                // Residual error divided by the root of that spread; a zero spread returns
                // double.MinValue instead.
                confidence = rmsu_mean / mss;
            }
            else { return double.MinValue; }
            return confidence;
        }

		public static double Tdist(int df){
			//students t-distribution
			double retval = 1.96;
			// Degrees of freedom 1 to 30 each have their own entry, and above 30 the value is
			// chosen by band (31–40, 41–60, 61–120). Anything above 120, and zero or negative
			// input, keeps 1.96.
			switch(df){
				case 1: retval = 12.706; break;
				case 2: retval = 4.303; break;
				case 3: retval = 3.182; break;
				case 4: retval = 2.776; break;
				case 5: retval = 2.571; break;
				case 6: retval = 2.447; break;
				case 7: retval = 2.365; break;
				case 8: retval = 2.306; break;
				case 9: retval = 2.262; break;
				case 10: retval = 2.228; break;
				case 11: retval = 2.201; break;
				case 12: retval = 2.179; break;
				case 13: retval = 2.16; break;
				case 14: retval = 2.145; break;
				case 15: retval = 2.131; break;
				case 16: retval = 2.12; break;
				case 17: retval = 2.11; break;
				case 18: retval = 2.101; break;
				case 19: retval = 2.093; break;
				case 20: retval = 2.086; break;
				case 21: retval = 2.08; break;
				case 22: retval = 2.074; break;
				case 23: retval = 2.069; break;
				case 24: retval = 2.064; break;
				case 25: retval = 2.06; break;
				case 26: retval = 2.056; break;
				case 27: retval = 2.052; break;
				case 28: retval = 2.048; break;
				case 29: retval = 2.045; break;
				case 30: retval = 2.042; break;
				default:
					if(df > 30 && df <= 40){ retval = 2.021;}
					else if(df > 40 && df <= 60){ retval = 2.000;}
					else if(df > 60 && df <= 120){ retval = 1.980;}
					break;
			}
			return retval;
		}

        /// <summary>
        /// Tries each row in turn as the start of the window and grows it forward. The first window
        /// whose high–low range never exceeds drift and whose span passes hours is returned, so the
        /// work can grow with the square of the row count. All outputs stay at MinValue when false
        /// is returned.
        /// </summary>
        public static bool FindStableCO2(System.Data.DataTable input, double drift, double hours, out DateTime start, out DateTime end, out double hico2, out double lowco2, out double avgco2, out double median)
        {
            int starter = 0;
            int num = 0;
            start = DateTime.MinValue;
            end = DateTime.MinValue;
            hico2 = double.MinValue;
            lowco2 = double.MinValue;
            avgco2 = double.MinValue;
            median = double.MinValue;
            //identify time window of stable CO2
            double val_co2 = double.MinValue;
            double low_co2;
            double hi_co2;
            double avg_co2;
            DateTime date = DateTime.MinValue;
            DateTime bdate;
            int rows = input.Rows.Count;
            if (rows <= 0) return false;
            //starting at the beginning, calculate hi-low and the time span, keep looking at all points until range exceeds drift or the time window is reached
            do
            {
                //we've exhausted the list for each iteration, start at one position lower (move to the right)
                low_co2 = double.MaxValue;
                hi_co2 = double.MinValue;
                avg_co2 = 0;
                num = 0;
                bdate = DateTime.MinValue;
                for (int i = starter; i < rows; i++)
                {
                    DataRow datarow = input.Rows[i];
                    date = (DateTime)datarow[0];
                    val_co2 = (double)datarow[1];
                    if (bdate == DateTime.MinValue) bdate = date;

                    if (val_co2 >= hi_co2)
                    {
                        hi_co2 = val_co2;
                    }
                    if (val_co2 <= low_co2)
                    {
                        low_co2 = val_co2;
                    }
                    avg_co2 += val_co2;
                    num++;

                    //check range, and time
                    double range = hi_co2 - low_co2;
                    if (range > drift)
                    {
                        // The reading that pushes the range past drift ends this attempt, and the
                        // next pass starts one row later.
                        break;
                    }
                    TimeSpan span = date - bdate;
                    // With drift 50 and hours 1, readings of 400 at 0 h, 420 at 0.5 h and 430 at
                    // 1.1 h keep the range at 30. The 1.1 h span succeeds with start 0 h, end 1.1
                    // h, average 416.67 and median 415.
                    if (span.TotalHours > hours)
                    {
                        //successful period
                        start = bdate;
                        end = date;
                        hico2 = hi_co2;
                        lowco2 = low_co2;
                        // The median set next is the midpoint of the highest and lowest readings,
                        // not the middle of the sorted values.
                        avgco2 = avg_co2 / (double)num;
                        //range = highest - lowest
                        //median = lowest + (range / 2)
                        median = low_co2 + (range / 2);
                        return true;
                    }
                }
                starter++;
            }
            while (starter < rows);
            return false;
        }

        public static double LimitDecimals(double d, int numdecimals)
        {
            // For more than eight decimals the value is returned unchanged.
            if (numdecimals > 8) { return d; }
            double nd = (double)numdecimals;
            double divisor = Math.Pow((double)10, nd);
            // Halves round upward: 1.234 with 2 decimals gives floor(123.4 + 0.5) / 100 = 1.23,
            // and -1.5 with 0 gives -1.
            return Math.Floor(d * divisor + 0.5) / divisor;
        }

		public static double SimpleAverage(ref System.Collections.ArrayList values){
            try{
                // An empty list divides 0 by 0 and returns NaN, while a null list or a non-double
                // item throws and falls through to double.MinValue.
                double num = (double)values.Count;
                double sum = 0;
                for (int i = 0; i < values.Count; i++){
                    var val = (double)values[i];
                    sum += val;
                }
                return sum / num;
			}catch{
			}
			return double.MinValue;
		}
	}
}

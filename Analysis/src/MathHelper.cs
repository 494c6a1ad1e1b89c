/*
 * Static unit conversions, each a multiplication by a fixed factor, with flow conversions chaining
 * a volume factor and a division or multiplication by 60.
 */
namespace com.PrineRex.Analysis
{
	public class MathHelper
	{
		public MathHelper()
		{
			
		}

		public static double convFTtoM(double d)
		{
			return d*0.3048;
		}


		public static double convCuFTtoCuM(double d)
		{
			return d*0.028317;
		}

		public static double convCuMtoCuFT(double d)
		{
			return d*35.31;
		}

		public static double convCuFTtoL(double d)
		{
			return convCuFTtoCuM(d)*1000;
		}

		

		public static double convCuMtoL(double d)
		{
			return d*1000;
		}

		public static double convCFMtoLS(double d)
		{
			// For example, 60 CFM gives 60×28.316847/60 ≈ 28.32.
			d = d * 28.316847;
			d = d / 60.0f;
			return d;
		}

		public static double convCFMSqFTtoLSSqM(double d)
		{
			return d*5.080002260422161;
		}

		public static double convMtoFT(double d)
		{
			return d*3.28084;
		}

		public static double convCFMtoM3H(double d)
		{
			// The value is multiplied by 60 before the volume conversion, so 1 CFM gives
			// 60×0.028317 ≈ 1.699.
			d = d * 60;
			d = convCuFTtoCuM(d);
			return d;
		}

		public static double convM3HtoCFM(double d)
		{
			d = d/60.0f;
			d = convCuMtoCuFT(d);
			return d;
		}

		public static double convKGtoLBS(double d)
		{
			return d*2.204;
		}
		public static double convLBStoKG(double d)
		{
			return d*0.453;
		}
	}
}

namespace MireZa.Performance
{
	using System;

	/// <summary>
	/// Statistics over summed values: the mean and the population standard deviation from the
	/// count, the total and the total of squares. No values give zero.
	/// </summary>
	public class RmMath
	{
		public static float Average(float total, float num)
		{
			if (num == 0)
			{
				return 0;
			}
			return total / num;
		}

		public static float StandardDeviation(double squareTotal, float total, float num)
		{
			if (num == 0)
			{
				return 0;
			}
			double average = (double)total / num;
			double variance = squareTotal / num - average * average;
			// Rounding can leave a tiny negative variance when all values are equal.
			return variance > 0 ? (float)Math.Sqrt(variance) : 0f;
		}
	}
}

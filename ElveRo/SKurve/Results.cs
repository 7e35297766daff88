using System;

namespace ElveRo.SKurve
{
	/// <summary>
	/// One computed step as App.Compute hands it to its Callback: the step number, the time in µs
	/// and the velocity in steps/s * 100000.
	/// </summary>
	public class Results
	{
		public UInt32 step;
		public UInt32 x;
		public UInt32 y;

		public Results(UInt32 step, UInt32 x, UInt32 y)
		{
			this.step	= step;
			this.x		= x;
			this.y		= y;
		}
	}
}

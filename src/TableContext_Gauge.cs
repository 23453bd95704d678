/*
 * Serializable gauge table. It holds per-category, per-tab timings and fills for battery types 2
 * to 4, and a list mapping each battery type's gauge_min to gauge_max band to a timing label.
 */
using System.Collections.Generic;

[System.Serializable]
public class TableContext_Gauge
{
	public class Gauge
	{
		public int category;
		public int tab;

		public float time;

		public float type2_time;

		public float type3_time;
		public float type3_fill;

		public float type4_time;
		public float type4_fill;
		public float type4_out;
	}

	public class Timing
	{
		public int battery_type;
		public float gauge_min;
		public float gauge_max;
		public string timing;
	}

	public List<Gauge> gauge = new List<Gauge>();
	public List<Timing> timing = new List<Timing>();
}

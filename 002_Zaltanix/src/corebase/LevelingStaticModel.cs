/*
 * Leveling template loaded from JSON; Curve returns a copy of its values.
 */
using Newtonsoft.Json;

namespace zaltanix.corebase
{
	public class LevelingStaticModel
	{
		[JsonProperty]
		public readonly string id;
		[JsonProperty]
		protected float[] curve;

		public float[] Curve { get { return (float[])curve.Clone(); } }
	}
}

/*
 * Holds a screen width and height as settings and formats them for display with aspect-ratio and
 * HD tags. The comparer treats two resolutions as equal when their integer values match.
 */
namespace UICore.Code
{
	public sealed class Resolution
	{
		public Resolution(int width, int height)
		{
			Width = new BasicSetting(Id.ScreenWidth, width);
			Height = new BasicSetting(Id.ScreenHeight, height);
		}

		public BasicSetting Width { get; set; }
		public BasicSetting Height { get; set; }

		/// <summary>
		/// Ratios are tested by cross-multiplying, with no division. 1920 x 1080 passes 16*1080 =
		/// 9*1920 = 17280, so it gets "(16:9)" and then "(1080p)". 1366 x 768 gets no ratio tag
		/// because 16*768 = 12288 but 9*1366 = 12294.
		/// </summary>
		public override string ToString()
		{
			string s = Width.TextValue() + " x " + Height.TextValue();
			int width = Width.ValueAsInteger();
			int height = Height.ValueAsInteger();
			if (16 * height == 10 * width)
			{
				s += " (16:10)";
			}
			else if (16 * height == 9 * width)
			{
				s += " (16:9)";
			}
			else if (4 * height == 3 * width)
			{
				s += " (4:3)";
			}
			else if (5 * height == 4 * width)
			{
				s += " (5:4)";
			}
			if (width == 1920 && height == 1080)
			{
				s += " (1080p)";
			}
			else if (width == 1280 && height == 720)
			{
				s += " (720p)";
			}
			return s;
		}

	}


	public class ResolutionEqualityComparer : System.Collections.Generic.IEqualityComparer<Resolution>
	{
		/// <summary>
		/// Both arguments must be non-null because their settings are read directly.
		/// </summary>
		public bool Equals(Resolution x, Resolution y)
		{
			return x.Width.ValueAsInteger() == y.Width.ValueAsInteger()
				&& x.Height.ValueAsInteger() == y.Height.ValueAsInteger();
		}

		/// <summary>
		/// XOR gives a swapped pair such as 800x600 and 600x800 the same hash, but Equals still
		/// tells them apart.
		/// </summary>
		public int GetHashCode(Resolution obj)
		{
			int r = obj.Width.ValueAsInteger();
			return r.GetHashCode() ^ obj.Height.ValueAsInteger().GetHashCode();
		}
	}
}

using System;
using System.Globalization;

namespace Tack {
	/// <summary>
	/// Dates are saved as the string of DateTime.ToBinary.
	/// </summary>
	public class DateUtil {

		public static DateTime getNow() {
			return DateTime.Now;
		}

		public static string toBinaryStr( DateTime t ) {
			return t.ToBinary().ToString( CultureInfo.InvariantCulture );
		}

		public static DateTime parseFromBinaryStr( string s ) {
			return DateTime.FromBinary( long.Parse( s, CultureInfo.InvariantCulture ) );
		}

		/// <summary>
		/// Seconds from t until now.
		/// </summary>
		public static double getPassedTime( DateTime t ) {
			return ( getNow() - t ).TotalSeconds;
		}

	}
}

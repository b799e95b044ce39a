// Stand-in for the maker's ad wrapper: an interstitial is only printed.
using System;

namespace TackAD {

	public class ADService {
		public static ADService Instance { get; } = new ADService();

		public void showInterstitial() { Console.WriteLine("interstitial ad"); }
	}

}

// Stand-in for the Anti-Cheat Toolkit's detectors (Code Stage); not the vendor's code.
// Nothing is watched here: each detector keeps the callback given to its first StartDetection (a
// detector already started ignores a later one) and calls it only when the host makes it report a
// cheat through its ReportCheat().
using System;

namespace CodeStage.AntiCheat.Detectors
{
	public static class ObscuredCheatingDetector
	{
		private static Action _onDetected;

		public static void StartDetection(Action callback) => _onDetected ??= callback;

		public static void ReportCheat() => _onDetected?.Invoke();
	}

	public static class SpeedHackDetector
	{
		private static Action _onDetected;

		public static void StartDetection(Action callback) => _onDetected ??= callback;

		public static void ReportCheat() => _onDetected?.Invoke();
	}

	public static class InjectionDetector
	{
		private static Action _onDetected;

		public static void StartDetection(Action callback) => _onDetected ??= callback;

		public static void ReportCheat() => _onDetected?.Invoke();
	}
}

// Stand-in for Google's GoogleAnalyticsV3 Unity plugin: only its DebugMode, which the analytics
// stand-in takes and ignores.
public class GoogleAnalyticsV3 {
	public enum DebugMode { ERROR, WARNING, INFO, VERBOSE }
}

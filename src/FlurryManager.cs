/// <summary>
/// Sends analytics events through one shared instance, with its string fields as event titles. The
/// two-argument Log uses the title as the event name too, and both overloads end in
/// Platform.FlurryLogEventMap.
/// </summary>
public class FlurryManager {
	public static FlurryManager Instance = new FlurryManager ();
	public FlurryManager ()
	{
	}

	public static string ROAD = "Road";
	public static string SCORE = "Score";
	public static string RESOURCE = "Resource";
	public static string TOOLS = "Tools";
	public static string TIME = "Time";
	public static string CHALLENGE = "Challenge";
	public static string VIEWS = "Views";
	public static string FIRST = "First";
	public static string LEVEL = "Level";

	public void Log(string title, string value){
		Log (title, title, value);
	}
	public void Log(string title, string name, string value){
		Platform.FlurryLogEventMap (title, name, value);
	}
}

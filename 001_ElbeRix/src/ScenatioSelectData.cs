/// <summary>
/// The scenario and episode that GKJ1Core.StartGame starts.
/// </summary>
public class ScenatioSelectData
{
	public int scenario_no;
	public int episode;
}

// Plain stand-in for the React behaviour-tree plug-in's NodeResult: what an action's iterator yields.
namespace React
{
	public enum NodeResult
	{
		Continue,
		Failure,
		Success,
	}
}

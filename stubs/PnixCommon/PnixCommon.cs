// Stand-in for the PnixCommon library's namespace, which src/UIPanelMakingDone.cs opens with
// `using PnixCommon;` but uses nothing from; this marker type only makes the namespace exist.
namespace PnixCommon
{
	public static class PnixCommonMarker
	{
	}
}

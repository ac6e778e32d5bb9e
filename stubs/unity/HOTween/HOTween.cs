// Stand-in for HOTween's namespace Holoville.HOTween: src/ only imports it and calls none of its members.
namespace Holoville.HOTween
{
	public static class HOTween { }
}

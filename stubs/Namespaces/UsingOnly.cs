// Stands in for the namespaces Standard and Ventrilo, which the game names only in using lines;
// each holds one internal placeholder type, because a namespace exists only through its types.
namespace Standard
{
	internal static class Placeholder
	{
	}
}

namespace Ventrilo
{
	internal static class Placeholder
	{
	}
}

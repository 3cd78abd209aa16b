// Stand-in for four namespaces of outside code (not their code): Boo.Lang.Runtime (Boo runtime),
// Utilitys, google.protobuf.cs and Com.Gmail.SELRALIN.
// The game names them only in `using` lines and uses nothing from them, so each is declared here with
// one small internal placeholder type so those lines compile.
namespace Boo.Lang.Runtime
{
	internal static class UsingOnlyPlaceholder
	{
	}
}

namespace Utilitys
{
	internal static class UsingOnlyPlaceholder
	{
	}
}

namespace google.protobuf.cs
{
	internal static class UsingOnlyPlaceholder
	{
	}
}

namespace Com.Gmail.SELRALIN
{
	internal static class UsingOnlyPlaceholder
	{
	}
}

/*
 * Declares an internal class whose static Initialize method, instance constructor and static
 * constructor have empty bodies and are never inlined.
 */
using System.Runtime.CompilerServices;

namespace ModuleSupport
{
	internal class ModuleInitializer
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void Initialize()
		{
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public ModuleInitializer()
		{
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		static ModuleInitializer()
		{
		}

		private static bool initialized;
	}
}

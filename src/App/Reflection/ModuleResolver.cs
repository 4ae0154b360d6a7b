using System;
namespace App.Reflection
{
    /// <summary>
    /// Resolves metadata tokens in this program's own module.
    /// </summary>
    internal static class ModuleResolver
    {
        internal static RuntimeTypeHandle GetTypeHandleFromToken(int token)
        {
            return typeof(ModuleResolver).Module.ResolveType(token).TypeHandle;
        }
    }
}

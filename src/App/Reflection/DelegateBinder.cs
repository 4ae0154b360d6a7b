using System;
using System.Runtime.CompilerServices;
using System.Reflection;
namespace App.Reflection
{
    /// <summary>
    /// Fills every field of a chosen type with a delegate to a method found by metadata token.
    /// </summary>
    internal class DelegateBinder
    {
        internal delegate void ResolverCallback(object o);

        internal static object TargetModule;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void BindDelegateFields(int typeRow)
        {
            // 33554432 is 0x02000000, the TypeDef table tag, so typeRow is a row number; for
            // example, 5 gives 0x02000005.
            Type type = DelegateBinder.ResolveType(DelegateBinder.TargetModule, 33554432 + typeRow);
            FieldInfo[] fields = type.GetFields();
            for (int index = 0; index < fields.Length; index++)
            {
                FieldInfo field = fields[index];
                // Each field's token (0x04 table) plus 0x06000000 gives a MethodDef token, so
                // field row n binds to method row n.
                MethodInfo methodInfo = (MethodInfo)DelegateBinder.ResolveMethodByToken(DelegateBinder.TargetModule, DelegateBinder.GetMetadataToken(field) + 100663296);
                // The delegate type is the declaring type itself, and the null target means only
                // static fields are set.
                DelegateBinder.SetFieldValue(field, null, DelegateBinder.CreateDelegateFrom(type, methodInfo));
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public DelegateBinder()
        {
            DelegateBinder.EnsureInitialized();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        static DelegateBinder()
        {
            DelegateBinder.EnsureInitialized();
            // Token 33554444 is TypeDef row 12; its assembly's manifest module must be resolved
            // before BindDelegateFields runs.
            DelegateBinder.TargetModule = DelegateBinder.GetManifestModule(DelegateBinder.TypeFromHandle(DelegateBinder.GetTypeHandleByToken(33554444)).Assembly);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static Type ResolveType(object module, int token)
        {
            return ((Module) module).ResolveType(token);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int GetMetadataToken(object member)
        {
            return ((MemberInfo) member).MetadataToken;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object ResolveMethodByToken(object module, int token)
        {
            return ((Module) module).ResolveMethod(token);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object CreateDelegateFrom(Type delegateType, object method)
        {
            return Delegate.CreateDelegate(delegateType, (MethodInfo) method);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetFieldValue(object field, object target, object value)
        {
            ((FieldInfo)field).SetValue(target, value);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool AlwaysTrue()
        {
            return true;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool AlwaysFalse()
        {
            return false;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void EnsureInitialized()
        {
            App.Bootstrap.Startup.Warmup();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static RuntimeTypeHandle GetTypeHandleByToken(int token)
        {
            return App.Reflection.ModuleResolver.GetTypeHandleFromToken(token);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static Type TypeFromHandle(RuntimeTypeHandle handle)
        {
            return Type.GetTypeFromHandle(handle);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetManifestModule(object assembly)
        {
            return ((Assembly) assembly).ManifestModule;
        }
    }
}

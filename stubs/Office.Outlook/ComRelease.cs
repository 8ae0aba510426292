// Stands in for COM reference counting. Office's objects are COM objects, and the add-ins release
// each one they take with Marshal.ReleaseComObject/FinalReleaseComObject. The host stand-in's
// objects are managed objects, on which the framework's method throws; the host therefore makes
// those two calls return 0 (no references left) for objects that are not COM objects, and leaves
// them unchanged for real COM objects. Late binding goes through IDispatch, which knows no static
// members: a Type.InvokeMember on a host object that names neither Instance nor Static finds its
// members all the same. Installed once when the Outlook application is created.
using System;
using System.Globalization;
using System.Reflection;
using System.Runtime.InteropServices;
using HarmonyLib;

namespace Microsoft.Office.Interop.Outlook
{
    internal static class ComRelease
    {
        private static bool sInstalled;

        internal static void Install()
        {
            if (sInstalled)
                return;
            sInstalled = true;
            var harmony = new Harmony("OfficeStandIn.ComRelease");
            var prefix = new HarmonyMethod(typeof(ComRelease).GetMethod(nameof(Prefix), System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static));
            harmony.Patch(typeof(Marshal).GetMethod("ReleaseComObject", new[] { typeof(object) }), prefix);
            harmony.Patch(typeof(Marshal).GetMethod("FinalReleaseComObject", new[] { typeof(object) }), prefix);
            harmony.Patch(typeof(Type).GetType().GetMethod("InvokeMember", new[] { typeof(string), typeof(BindingFlags), typeof(Binder), typeof(object), typeof(object[]), typeof(ParameterModifier[]), typeof(CultureInfo), typeof(string[]) }),
                new HarmonyMethod(typeof(ComRelease).GetMethod(nameof(LateBound), BindingFlags.NonPublic | BindingFlags.Static)));
        }

        private static void LateBound(object target, ref BindingFlags bindingFlags)
        {
            if (target != null && target.GetType().Namespace == typeof(ComRelease).Namespace && (bindingFlags & (BindingFlags.Instance | BindingFlags.Static)) == 0)
                bindingFlags |= BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static;
        }

        private static bool Prefix(object o, ref int __result)
        {
            if (o != null && !Marshal.IsComObject(o))
            {
                __result = 0;
                return false;
            }
            return true;
        }
    }
}

/*
 * Declares three nested enums, private by default, for integration mode, plugin on/off status and
 * host version, shared by every partial part of the add-in module.
 */
using System.Reflection;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Windows.Forms;
using AddinExpress.MSO;
using CalroZa.Properties;
using Microsoft.Win32;
using Microsoft.CSharp.RuntimeBinder;
using System.Runtime.CompilerServices;
using Binder = Microsoft.CSharp.RuntimeBinder.Binder;

namespace CalroZa
{
    /// <summary>
    /// Add-in Express Add-in Module
    /// </summary>
    [GuidAttribute("05A03D05-63E5-4BC3-9CBE-E048A48192EA"), ProgId("CalroZa.AddinModule")]
    public partial class AddinModule : ADXAddinModule
    {
        enum INTEGRATION_TYPE
        {
            UNDEFINED = 0,
            ELVEDOR,
            NORDATO,
            BJ,
            MS,
            DISABLED
        }

        enum PLUGIN_STATUS
        {
            ON = 0,
            OFF
        }

        /// <summary>
        /// Each member carries its number explicitly, so casting 14 gives V14, while an integer
        /// like 13 still casts but to an unnamed value.
        /// </summary>
        enum HOST_VERSION
        {
            UNDEFINED = 0,
            V12 = 12,
            V14 = 14,
            V15 = 15,
            V16 = 16,
        }
    }
}

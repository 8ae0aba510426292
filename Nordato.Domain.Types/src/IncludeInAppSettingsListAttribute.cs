/*
 * Marker attribute with no members; only whether it is applied carries meaning.
 */
using System;

namespace Nordato.Domain.Types
{
    public class IncludeInAppSettingsListAttribute : Attribute
    {
        public IncludeInAppSettingsListAttribute() { }
    }
}

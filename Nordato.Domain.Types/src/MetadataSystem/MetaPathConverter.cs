/*
 * Type converter that lets component-model callers turn text into MetaPath instances and back.
 * Strings are parsed through the MetaPath constructor, so invalid text raises FormatException;
 * sources and targets of other types fall through to the base TypeConverter.
 */
using System;
using System.ComponentModel;
using System.Globalization;

namespace Nordato.Domain.Types.MetadataSystem
{
    public class MetaPathConverter : TypeConverter
    {
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            if(sourceType == typeof(string) || sourceType == typeof(MetaPath))
            {
                return true;
            }
            return base.CanConvertFrom(context, sourceType);
        }

        public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
        {
            if(destinationType == typeof(string))
            {
                return true;
            }
            if(destinationType == typeof(MetaPath))
            {
                return true;
            }
            return base.CanConvertTo(context, destinationType);
        }


        /// <summary>
        /// A MetaPath given as the source comes back as its FullPath string, the reverse direction
        /// of the string case.
        /// </summary>
        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            if(value is string)
            {
                return new MetaPath((string)value);
            }
            if(value is MetaPath)
            {
                var mp = value as MetaPath;
                return mp?.FullPath;
            }
            return base.ConvertFrom(context, culture, value);
        }

        /// <summary>
        /// Only MetaPath to string and string to MetaPath are handled here; a value of the wrong
        /// type, such as a string when a string is requested, goes to the base implementation.
        /// </summary>
        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture,
            object value, Type destinationType)
        {
            if(destinationType == typeof(string))
            {
                MetaPath path;
                if((path = value as MetaPath) != null)
                {
                    return path.FullPath;
                }
            }
            else if(destinationType == typeof(MetaPath))
            {
                string path;
                if((path = value as string) != null)
                {
                    return new MetaPath(path);
                }
            }

            return base.ConvertTo(context, culture, value, destinationType);
        }
    }
}

/*
 * Converts workflow activities and activity builders to and from XAML text. Serialize writes
 * compact XAML, then strips attributes that carry no setting. Deserialize loads a runnable
 * Activity. DeserializeForEdit reads through the builder reader, so the text can come back as
 * either an Activity or an ActivityBuilder.
 */
using System.Activities;
using System.Activities.XamlIntegration;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using System.Xaml;
using System.Xml;

namespace Nordato.Domain.Types.MetadataSystem.Behaviors
{
	public static class BehaviorTools
	{
		public static string Serialize(ActivityBuilder activityBuilder)
		{
			return Serialize((object)activityBuilder);
		}

		public static string Serialize(Activity activity)
		{
			return Serialize((object)activity);
		}

		private static string Serialize(object o)
		{
			var sb = new StringBuilder();

			if (o == null)
			{
				return null;
			}

			// No XML declaration, no indentation and no repeated namespace declarations keep the
			// output one compact string.
			var settings = new XmlWriterSettings
			{
				OmitXmlDeclaration = true,
				Indent = false,
				NamespaceHandling = NamespaceHandling.OmitDuplicates
			};
			using (var textWriter = new StringWriter(sb))
			{
				using (var xmlWriter = XmlWriter.Create(textWriter, settings))
				{
					using (var writer = ActivityXamlServices.CreateBuilderWriter(new XamlXmlWriter(xmlWriter, new XamlSchemaContext(new XamlSchemaContextSettings { FullyQualifyAssemblyNamesInClrNamespaces = false, SupportMarkupExtensionsWithDuplicateArity = false }))))
					{
						XamlServices.Save(writer, o);
					}
				}
			}

			// Drops every attribute whose value is {x:Null}, and every AllowUnknownVals or Is…
			// attribute whose value is NotSet. For example, SetIsVisible="{x:Null}"
			// IsEnabled="NotSet" vanishes entirely.
			return Regex.Replace(Regex.Replace(sb.ToString(), " [a-zA-Z_\\.]+\\=\"\\{x:Null\\}\"", ""), @" (AllowUnknownVals|Is[a-zA-Z_\.]+)\=""NotSet""", "");
		}

		public static Activity Deserialize(string activityXml)
		{
			Activity act = null;
			// Null, empty or whitespace text gives null rather than an exception.
			if (!string.IsNullOrWhiteSpace(activityXml))
			{
				using (var textReader = new StringReader(activityXml))
				{
					using (var xmlReader = new XamlXmlReader(textReader))
					{
						act = ActivityXamlServices.Load(xmlReader);
					}
				}
			}
			return act;
		}

		public static bool DeserializeForEdit(string activityXml, out Activity activity, out ActivityBuilder builder)
		{
			object act = null;
			using (var textReader = new StringReader(activityXml))
			{
				using (var xmlReader = new XamlXmlReader(textReader))
				{
					using(var builderReader = ActivityXamlServices.CreateBuilderReader(xmlReader, new XamlSchemaContext(new XamlSchemaContextSettings { FullyQualifyAssemblyNamesInClrNamespaces = true, SupportMarkupExtensionsWithDuplicateArity = false })))
					{
						act = XamlServices.Load(builderReader);
					}
				}
			}
			activity = act as Activity;
			builder = act as ActivityBuilder;
			// Returns true only when the loaded object is an Activity; an ActivityBuilder result
			// comes back through builder, with activity left null.
			return activity != null;
		}

	}
}

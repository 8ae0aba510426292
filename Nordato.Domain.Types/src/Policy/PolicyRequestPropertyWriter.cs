/*
 * A XamlWriter that builds a PolicyRequestProperty tree from a XAML node stream instead of
 * building objects. Each start object pushes a new node and attaches it under the node on top of
 * the stack. The new node is named after the current member, or after rootPropertyName, or left
 * unnamed. Each plain value becomes a leaf named after its member. Objects whose base type is
 * MarkupExtension, other than NullExtension, get no node. When the outermost object ends, its node
 * becomes Result.
 */
using System.Collections.Generic;
using System.Windows.Markup;
using System.Xaml;

namespace Nordato.Domain.Types.Policy
{
	public class PolicyRequestPropertyWriter : XamlWriter
	{
		private readonly XamlSchemaContext schemaContext;
		private readonly Stack<PolicyRequestProperty> properties;
		private readonly string rootPropertyName;

		private PolicyRequestProperty lastCompletedProperty;
		private string currentSubPropertyName;
		private bool currentObjectIsExtension;

		public PolicyRequestPropertyWriter(string rootPropertyName = null)
		{
			schemaContext = new XamlSchemaContext();
			properties = new Stack<PolicyRequestProperty>();
			this.rootPropertyName = rootPropertyName;
		}

		public PolicyRequestProperty Result
		{
			get { return lastCompletedProperty; }
		}

		public override XamlSchemaContext SchemaContext
		{
			get { return schemaContext; }
		}

		public override void WriteEndMember()
		{
			currentSubPropertyName = null;
		}

		public override void WriteEndObject()
		{
			// An extension's start pushed nothing onto the stack, so its end must not pop.
			if (currentObjectIsExtension)
			{
				currentObjectIsExtension = false;
				return;
			}

			// The root is captured before the pop, because afterwards the stack is empty and the
			// finished tree can no longer be reached.
			if (properties.Count == 1)
			{
				lastCompletedProperty = properties.Peek();
			}

			properties.Pop();
		}

		public override void WriteGetObject()
		{
		}

		public override void WriteNamespace(NamespaceDeclaration namespaceDeclaration)
		{
		}

		public override void WriteStartMember(XamlMember xamlMember)
		{
			currentSubPropertyName = xamlMember.Name;
		}

		public override void WriteStartObject(XamlType type)
		{
            if (type.BaseType.UnderlyingType == typeof(MarkupExtension) && type.UnderlyingType != typeof(NullExtension))
			{
				currentObjectIsExtension = true;
				return;
			}

			currentObjectIsExtension = false;
			PolicyRequestProperty next;

			if (!string.IsNullOrWhiteSpace(currentSubPropertyName))
			{
				next = new PolicyRequestProperty(currentSubPropertyName);
			}
			else if (!string.IsNullOrWhiteSpace(rootPropertyName))
			{
				next = new PolicyRequestProperty(rootPropertyName);
			}
			else
			{
				next = new PolicyRequestProperty();
			}

			if (properties.Count > 0)
			{
				var current = properties.Peek();
				EnsureSubPropertyList(current);
				current.SubProperties.Add(next);
			}

			properties.Push(next);
		}

		public override void WriteValue(object value)
		{
			if (currentSubPropertyName != null)
			{
				var current = properties.Peek();
				EnsureSubPropertyList(current);
				// Concatenating with string.Empty turns the value into its ToString text and turns
				// null into an empty string.
				current.SubProperties.Add(new PolicyRequestProperty(currentSubPropertyName, string.Empty + value));
			}
		}

		private static void EnsureSubPropertyList(PolicyRequestProperty property)
		{
			if (property.SubProperties == null)
			{
				property.SubProperties = new List<PolicyRequestProperty>();
			}
		}
	}
}

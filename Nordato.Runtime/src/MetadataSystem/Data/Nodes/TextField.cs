using Nordato.Domain.Types.MetadataSystem;
using Nordato.Domain.Types.MetadataSystem.Schemas;
using Nordato.Runtime.MetadataSystem.Controllers;

namespace Nordato.Runtime.MetadataSystem.Data.Nodes
{
	/// <summary>
	/// Field containing text data (e.g. title, caption or general comments).
	/// </summary>
	public class TextField : Field
	{
		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="container"></param>
		/// <param name="path"></param>
		/// <param name="controller"></param>
		public TextField(MetadataContainer container, MetaPath path, FieldController controller) 
			: base(container, path, controller) { }

		/// <summary>
		/// Gets the number of characters allowed for this text.
		/// </summary>
		public int MaxCharacters { get; set; }

		/// <summary>
		/// Gets the number of lines allowed for this text.
		/// </summary>
		public int MaxLines { get; set; }

		/// <summary>
		/// Gets the minimum number of characters required for this text.
		/// </summary>
		public int MinCharacters { get; set; }

		/// <summary>
		/// Gets the minimum number of lines required for this text.
		/// </summary>
		public int MinLines { get; set; }

		/// <summary>
		/// Called when the metadata controller has changed the definition.
		/// </summary>
		protected override void OnDefinitionChanged()
		{
			// The base call runs first so that Definition reflects the new definition before the
			// limits are read from it.
			base.OnDefinitionChanged();
			SchemaItem definition = Definition;
			if (definition != null)
			{
				// Unset schema limits fall back to 4000 characters, 400 lines and a minimum of
				// zero for both; with no definition at all the previous limits stay in place.
				MaxCharacters = definition.MaxCharacters ?? 4000;
				MaxLines = definition.MaxLines ?? 400;
				MinCharacters = definition.MinCharacters ?? 0;
				MinLines = definition.MinLines ?? 0;
			}
		}
	}
}

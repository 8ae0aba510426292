/*
 * Converts a FavoritesCollection to and from an XML string with DataContractSerializer. Reading is
 * lenient: a null or blank string and any read error both yield null, and the error is logged.
 * Writing logs its error and then rethrows it.
 */
using System;
using System.IO;
using System.Runtime.Serialization;
using System.Xml;
using Nordato.Runtime.Logging;

namespace Nordato.Runtime.MetadataSystem.Favorites
{
	public static class FavoritesXmlSerializer
	{
		[System.Diagnostics.CodeAnalysis.SuppressMessage( "Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes" )]
		public static FavoritesCollection FromXmlString( string xml )
		{
			FavoritesCollection favorites = null;

			if ( !string.IsNullOrWhiteSpace( xml ) )
			{
				try
				{
					DataContractSerializer serializer = new DataContractSerializer( typeof( FavoritesCollection ) );

					using ( StringReader stringReader = new StringReader( xml ) )
					using ( var reader = XmlReader.Create( stringReader ) )
					{
						favorites = serializer.ReadObject( reader ) as FavoritesCollection;
					}
				}
				catch ( Exception ex )
				{
					// The exception is swallowed after logging, so a null result means either no
					// input or unreadable input.
					if ( Logs.Metadata.IsErrorEnabled )
						Logs.Metadata.Error( "Error converting favorite collection from xml", ex );
				}
			}

			return favorites;
		}

		[System.Diagnostics.CodeAnalysis.SuppressMessage( "Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes" )]
		public static string ToXmlString( FavoritesCollection favorites )
		{
			string xmlString = null;
			try
			{
				DataContractSerializer serializer = new DataContractSerializer( typeof( FavoritesCollection ) );

				using ( StringWriter stringWriter = new StringWriter() )
				using ( var writer = XmlWriter.Create( stringWriter ) )
				{
					serializer.WriteObject( writer, favorites );
					// Flushing makes sure buffered XML reaches the StringWriter before it is read;
					// without it the string can come out truncated.
					writer.Flush();

					xmlString = stringWriter.ToString();
				}
			}
			catch ( Exception ex )
			{
				if ( Logs.Metadata.IsErrorEnabled )
					Logs.Metadata.Error( "Error converting favorite collection to xml", ex );
				// Unlike reading, a write failure reaches the caller after it is logged.
				throw;
			}

			return xmlString;
		}
	}
}

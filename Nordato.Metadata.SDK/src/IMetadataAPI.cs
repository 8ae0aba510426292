/*
 * Contract for reading and writing metadata as strings, where the target is given either by file
 * name or by an IntPtr file handle.
 */
using System;

namespace Nordato.Metadata.SDK
{
	public interface IMetadataAPI
	{
		string ReadMetadataProperties(string fileName);
		string ReadMetadataProperties(IntPtr fileHandle);
		string WriteMetadataProperties(string fileName, string valuesDictionaryString);
		string WriteMetadataPropertiesAndResetLastModifiedDate(string fileName, string valuesDictionaryString);
		string WriteMetadataProperties(IntPtr fileHandle, string valuesDictionaryString);
	}
}

/*
 * Declares a five-value enum whose members implicitly take the values zero to four.
 */
using UnityEngine;
using Newtonsoft.Json;

namespace SELTERA
{
	public enum ReserializeSettings
	{
		AddDigitsToFileName,
		ReserializeWithProvidedFilename,
		ReserializeWithFullPathProperty,
		EncryptWhenReserializing,
		IgnoreCreationTime
	}
}

/*
 * Holds semantic templates and their keywords as serializable data. SetInformation copies one
 * template into another.
 */
using System;
using System.Collections.Generic;

namespace SelsaRix.ConfigurationStore.Models
{
	[Serializable()]
	public class SemanticTemplate
	{
		public string SourceProduct { get; set; }
		public List<string> Properties { get; set; }
		public List<KeyWord> KeyWords { get; set; }

		/// <summary>
		/// This writes into the argument rather than returning a copy. Both lists are rebuilt as
		/// new lists, but the KeyWord objects in them are shared, and a null Properties or KeyWords
		/// list makes the List constructor throw ArgumentNullException.
		/// </summary>
		public void SetInformation(SemanticTemplate cadTemplate)
		{
			cadTemplate.SourceProduct = SourceProduct;
			cadTemplate.Properties = new List<string>(Properties);
			cadTemplate.KeyWords = new List<KeyWord>(KeyWords);
		}
	}

	[Serializable()]
	public class KeyWord
	{
		public string Key { get; set; }
		public List<string> Values { get; set; }
	}
}

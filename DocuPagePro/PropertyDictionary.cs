namespace DocuPagePro
{
	using System;
	using System.Collections;

	/// <summary>
	/// The files of a batch and their tab-separated property records, keyed by file name.
	/// Keys and Values are walked together: both come in the same order.
	/// </summary>
	public class PropertyDictionary : System.Collections.DictionaryBase
	{
		/// <summary>
		/// Adds the record of one file.
		/// </summary>
		public void Add(string name, string value)
		{
			this.Dictionary.Add(name, value);
		}

		public ICollection Keys
		{
			get
			{
				return this.Dictionary.Keys;
			}
		}

		public ICollection Values
		{
			get
			{
				return this.Dictionary.Values;
			}
		}
	}
}

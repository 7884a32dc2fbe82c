using System;
namespace SevenZip
{
	public interface ICodeProgress
	{
		/// <summary>
		/// Callback progress.
		/// </summary>
		/// <param name="inSize">
		/// Processed input size. -1 if unknown.
		/// </param>
		/// <param name="outSize">
		/// Processed output size. -1 if unknown.
		/// </param>
		void SetProgress(Int64 inSize, Int64 outSize);
	};

	/// <summary>
	/// Provides the fields that represent properties idenitifiers for compressing.
	/// </summary>
	public interface ISetCoderProperties
	{
		/// <summary>
		/// propIDs and properties are parallel arrays, and each value pairs with the ID at the same
		/// index.
		/// </summary>
		void SetCoderProperties(CoderPropID[] propIDs, object[] properties);
	};

	/// <summary>
	/// Provides the fields that represent properties idenitifiers for decompressing.
	/// </summary>
	public interface ISetDecoderProperties
	{
		/// <summary>
		/// Takes the encoded property bytes that an encoder's WriteCoderProperties produces.
		/// </summary>
		void SetDecoderProperties(byte[] properties);
	}

	/// <summary>
	/// Provides the fields that represent properties idenitifiers for compressing.
	/// </summary>
	public interface IWriteCoderProperties
	{
		/// <summary>
		/// Writes the property bytes that a decoder later reads back.
		/// </summary>
		void WriteCoderProperties(System.IO.Stream outStream);
	}
}

using System;
using System.Text;
using System.Resources;
using System.Runtime.Serialization;

namespace FlexCel.XlsAdapter
{
	/// <summary>
	/// Base Class for Exceptions for this namespace.
	/// </summary>
	[Serializable()]
	public class FlexCelXlsAdapterException: FlexCel.Core.FlexCelException
	{
		/// <summary>
		/// Constructors that are not given a code set this to ErrInternal.
		/// </summary>
		private XlsErr FErrorCode;
		/// <summary>
		/// Creates a new FlexCelXlsAdapterException.
		/// </summary>
		public FlexCelXlsAdapterException(): base()
		{
			FErrorCode = XlsErr.ErrInternal;
		}

		/// <summary>
		/// Creates a new FlexCelXlsAdapterException.
		/// </summary>
		public FlexCelXlsAdapterException(string message): base(message)
		{
			FErrorCode = XlsErr.ErrInternal;
		}

		/// <summary>
		/// Creates a new FlexCelXlsAdapterException with a specific error code.
		/// </summary>
		/// <param name="aErrorCode">The error code for this exception.</param>
		/// <param name="message">Message describing the error that ocurred.</param>
		public FlexCelXlsAdapterException(string message, XlsErr aErrorCode): base(message)
		{
			FErrorCode = aErrorCode;
		}

		/// <summary>
		/// Creates a new FlexCelXlsAdapterException.
		/// </summary>
		public FlexCelXlsAdapterException(string message, Exception inner): base(message, inner)
		{
			FErrorCode = XlsErr.ErrInternal;
		}

		/// <summary>
		/// Creates a new FlexCelXlsAdapterException.
		/// </summary>
		protected FlexCelXlsAdapterException(SerializationInfo info, StreamingContext context):
			base(info, context)
		{
			// With no info, the field keeps the enum's zero value rather than ErrInternal.
			if (info == null) return;
			
			// The key name and the int cast must match what GetObjectData writes.
			FErrorCode = (XlsErr)info.GetInt32("FErrorCode");
		}

		/// <summary>
		/// Sets the System.Runtime.Serialization.SerializationInfo with information about the exception.
		/// </summary>
		/// <param name="info">The System.Runtime.Serialization.SerializationInfo that holds the serialized object data about the exception being thrown.</param>
		/// <param name="context">The System.Runtime.Serialization.StreamingContext that contains contextual information about the source ordestination.</param>
		public override void GetObjectData(SerializationInfo info,StreamingContext context)
		{
			if (info == null) return;

			// Stored as an int under this key. The serialization constructor reads the same key
			// back, so the two must stay identical.
			info.AddValue("FErrorCode", (int)FErrorCode);
			base.GetObjectData(info, context);
		}

		/// <summary>
		/// Error Code for this exception.
		/// </summary>
		public XlsErr ErrorCode {get {return FErrorCode;}}
	}

	/// <summary>
    /// Exception thrown when Flexcel can't read a file because it contains an unknonwn token.
	/// </summary>
	[Serializable()]
	public class ETokenException : FlexCelXlsAdapterException
	{
		/// <summary>
		/// Zero whenever the constructor was not given a token.
		/// </summary>
		private int FToken;
		/// <summary>
		/// The unknown token found by Flexcel when trying to read a file.
		/// </summary>
		public int Token {get{return FToken;} }

		/// <summary>
		/// Creates a new ETokenException.
		/// </summary>
		public ETokenException():base(XlsMessages.GetString(XlsErr.ErrBadToken, 0), XlsErr.ErrBadToken)
		{
			FToken = 0;
		}

        /// <summary>
        /// Creates a new ETokenException indicating that Flexcel can't read a file because it contains an unknonwn token.
        /// </summary>
        /// <param name="aToken">The token causing the exception.</param>
		public ETokenException(int aToken):base(XlsMessages.GetString(XlsErr.ErrBadToken, aToken), XlsErr.ErrBadToken)
		{
			FToken = aToken;
		}

		/// <summary>
		/// Creates a new ETokenException.
		/// </summary>
		public ETokenException(string message): base(message, XlsErr.ErrBadToken)
		{
			FToken = 0;
		}

		/// <summary>
		/// Creates a new ETokenException.
		/// </summary>
		public ETokenException(string message, Exception inner): base(message, inner)
		{
		}

		/// <summary>
		/// Creates a new ETokenException.
		/// </summary>
		protected ETokenException(SerializationInfo info, StreamingContext context):
			base(info, context)
		{
			if (info == null) return;
			
			// The base constructor has already restored FErrorCode, so only the token is read
			// here.
			FToken = info.GetInt32("FToken");
		}

		/// <summary>
		/// Sets the System.Runtime.Serialization.SerializationInfo with information about the exception.
		/// </summary>
		/// <param name="info">The System.Runtime.Serialization.SerializationInfo that holds the serialized object data about the exception being thrown.</param>
		/// <param name="context">The System.Runtime.Serialization.StreamingContext that contains contextual information about the source ordestination.</param>
		public override void GetObjectData(SerializationInfo info,StreamingContext context)
		{
			if (info == null) return;

			// Only the token is added here. The base call adds FErrorCode and the standard
			// exception data.
			info.AddValue("FToken", FToken);
			base.GetObjectData(info, context);
		}
	}
}

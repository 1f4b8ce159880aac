/*
 * Wraps incoming raw frame bytes. The base class does the parsing, and SetCommand maps the command
 * byte onto the response command enum.
 */
using System.Collections.Generic;

namespace TORDABEX.CalviLia.Communications.Protocol
{
	public class ResponseMessage : ProtocolMessage
	{
		#region fields

		/// <summary>
		/// Holds Unknown until SetCommand runs.
		/// </summary>
		private ProtocolCommandsForResponses _command = ProtocolCommandsForResponses.Unknown;
		
		#endregion fields
		#region properties

		public override bool IsRequest
		{
			get
			{
				return false;
			}
		}

		public override bool IsResponse
		{
			get
			{
				return true;
			}
		}

		public override string CommandAsString
		{
			get{ return _command.ToString();}
		}

		public ProtocolCommandsForResponses Command
		{
			get { return _command; }
		}

		public List<byte> EncryptedBytes { get; internal set; }
		
		#endregion properties

		#region constructors

		/// <summary>
		/// Both raw-data constructors pass the bytes straight to the base class.
		/// </summary>
		public ResponseMessage(byte[] rawdata) : base(rawdata)
		{}

		public ResponseMessage(List<byte> rawdata) : base(rawdata)
		{}

		public ResponseMessage()
		{}

		#endregion constructors

		#region private methods

		/// <summary>
		/// A byte that names no response command gives Unknown.
		/// </summary>
		protected override void SetCommand(byte b)
		{
			this._command = System.Enum.IsDefined(typeof(ProtocolCommandsForResponses), (int)b) ? (ProtocolCommandsForResponses)b : ProtocolCommandsForResponses.Unknown;
		}

		#endregion private methods
	}
}

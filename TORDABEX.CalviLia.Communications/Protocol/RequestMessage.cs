/*
 * Builds an outgoing request frame. The constructor stores the user code, command and payload, and
 * FillRawData lays them out as STX, the converted user code, the command byte, a length byte, the
 * payload and then the CRC bytes.
 */
using TORDABEX.CalviLia.Common;
using System.Collections.Generic;


namespace TORDABEX.CalviLia.Communications.Protocol
{
	public class RequestMessage : ProtocolMessage
	{
		#region fields

		private string _userCode;
		private ProtocolCommandsForRequests _command;

		#endregion fields



		#region properties

		public override bool IsRequest
		{
			get
			{
				return true;
			}
		}

		public override bool IsResponse
		{
			get
			{
				return false;
			}
		}

		public override string CommandAsString
		{
			get
			{
				return _command.ToString();
			}
		}

		#endregion properties



		internal RequestMessage(string userCode, ProtocolCommandsForRequests command, byte[] data)
		{
			_userCode = userCode;
			_command = command;
			this.CommandAsByte = (byte)command;

			// A null payload becomes an empty list, so FillRawData writes a zero length byte; a
			// given array is copied into a new list.
			if (data == null)
				this._data = new List<byte>() { };
			else
				_data = new List<byte>(data);
		}


		internal byte[] FillRawData()
		{
			_rawdata = new List<byte>() { };
			_rawdata.Add(STX);

			// add user code
			var userCode = ConvertUserCode(this._userCode);
			this._rawdata.AddRange(userCode);

			// add command
			this._rawdata.Add(this.CommandAsByte);

			// add data
			if (_data == null || this._data.Count == 0)
			{
				this._rawdata.Add(0);
			}
			else
			{
				// The count is cast to byte, so a payload over 255 bytes keeps only the low eight
				// bits, e.g. 300 becomes 44.
				_rawdata.Add((byte)this._data.Count);
				this._rawdata.AddRange(this._data);
			}

			// add the CRC to the request.
			var CRC = CalculateCRC(this._rawdata, _rawdata.Count - 1).GetBytes();
			this._rawdata.AddRange(CRC);

			return this._rawdata.ToArray();
		}


		protected override void SetCommand(byte b)
		{
			// Enum.Parse accepts a numeric string and returns that value even when no member is
			// defined for it.
			this._command = (ProtocolCommandsForRequests)System.Enum.Parse(typeof(ProtocolCommandsForRequests), b.ToString());
		}
	}
}

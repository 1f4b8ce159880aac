using System.Collections.Generic;
using System.Linq;
using TORDABEX.CalviLia.Common;

namespace TORDABEX.CalviLia.Communications.Protocol
{
	/// <summary>
	/// Base of the frames exchanged with the panel. A request frame is STX, user code, command,
	/// data length, data and CRC; a reply frame is the same without the user code.
	/// </summary>
	public abstract class ProtocolMessage
	{
		#region fields

		protected const byte STX = 2;

		protected List<byte> _data = new List<byte>();

		protected List<byte> _rawdata = new List<byte>();

		#endregion fields

		#region constructors

		protected ProtocolMessage()
		{}

		protected ProtocolMessage(byte[] rawdata) : this(new List<byte>(rawdata))
		{}

		protected ProtocolMessage(List<byte> rawdata)
		{
			_rawdata = rawdata;
		}

		#endregion constructors

		#region properties

		public abstract bool IsRequest { get; }

		public abstract bool IsResponse { get; }

		public abstract string CommandAsString { get; }

		public byte CommandAsByte { get; protected set; }

		/// <summary>
		/// The data of the frame, without header and CRC; empty until a reply is parsed.
		/// </summary>
		public List<byte> Data
		{
			get { return _data; }
		}

		#endregion properties

		#region public methods

		/// <summary>
		/// Each digit of the user code becomes one byte with its value: "1234" gives {1, 2, 3, 4}.
		/// </summary>
		public static byte[] ConvertUserCode(string userCode)
		{
			return userCode.Select(c => (byte)(c - '0')).ToArray();
		}

		/// <summary>
		/// CRC-16/CCITT (polynomial 0x1021, start value 0xFFFF) of the bytes from the first one to
		/// lastIndex, both included.
		/// </summary>
		public static ushort CalculateCRC(List<byte> bytes, int lastIndex)
		{
			ushort crc = 0xFFFF;
			for (int i = 0; i <= lastIndex; i++)
			{
				crc ^= (ushort)(bytes[i] << 8);
				for (int bit = 0; bit < 8; bit++)
				{
					crc = (crc & 0x8000) != 0 ? (ushort)((crc << 1) ^ 0x1021) : (ushort)(crc << 1);
				}
			}
			return crc;
		}

		/// <summary>
		/// Reads a reply frame (STX, command, data length, data, CRC) from the raw bytes and fills
		/// the command and Data. Bytes after the frame, such as cipher padding, are ignored. On
		/// failure the message says which check failed.
		/// </summary>
		public bool TryParse(out string message)
		{
			if (_rawdata.Count == 0 || _rawdata[0] != STX)
			{
				message = "The reply does not start with STX.";
				return false;
			}
			if (_rawdata.Count < 5 || _rawdata.Count < _rawdata[2] + 5)
			{
				message = "The reply is shorter than its data length says.";
				return false;
			}
			int length = _rawdata[2];
			byte[] crc = CalculateCRC(_rawdata, length + 2).GetBytes();
			if (_rawdata[length + 3] != crc[0] || _rawdata[length + 4] != crc[1])
			{
				message = "The reply's CRC is wrong.";
				return false;
			}
			CommandAsByte = _rawdata[1];
			SetCommand(_rawdata[1]);
			_data = _rawdata.GetRange(3, length);
			message = "ok";
			return true;
		}

		#endregion public methods

		#region protected methods

		protected abstract void SetCommand(byte b);

		#endregion protected methods
	}
}

/*
 * Turns a response with one status byte per program into ProgramStatus objects through the
 * CollectionResponseBase parse loop.
 */
using System.Collections.Generic;
using TORDABEX.CalviLia.Common.Entities;

namespace TORDABEX.CalviLia.Communications.Protocol.ResponseEntities
{
	internal class ProgramStatus
	{
		#region public methods

		public override string ToString()
		{
			return string.Format("Alarm={0}, PreAlarm={1}, AlarmMemory={2}, CurrentProgramStatus={3}",
				this.Alarm,
				this.PreAlarm,
				this.AlarmMemory,
				this.CurrentProgramStatus.ToString());
		}
		
		#endregion public methods

		#region properties

		public bool Alarm { get; internal set; }

		public bool PreAlarm { get; internal set; }

		public bool AlarmMemory { get; internal set; }
		
		public ProgramStatuses CurrentProgramStatus { get; internal set; }
		
		#endregion properties
	}


	internal class ProgramStatusResponse : CollectionResponseBase
	{
		internal const int BYTES_PER_PROGRAM = 1;

		/// <summary>
		/// Keeps the low four bits of a byte.
		/// </summary>
		private static readonly byte mask = 15;

		private ProgramStatus[] _statuses;

		public ProgramStatus[] ProgramStatuses
		{
			get { return _statuses; }
		}

		internal override object[] Statuses
		{
			get { return _statuses; }
		}

		protected override int BytesPerItem
		{
			get { return BYTES_PER_PROGRAM; }
		}

		protected override void Add(int i, object item)
		{
			_statuses[i] = (ProgramStatus)item;
		}

		protected override void InitializeCollection(int itemsCount)
		{
			_statuses = new ProgramStatus[itemsCount];
		}

		protected override object FillFields(List<byte> bytes)
		{
			var result = new ProgramStatus();
			// Only the low nibble selects the status, e.g. 0x32 & 15 = 2.
			result.CurrentProgramStatus = (ProgramStatuses)(bytes[0] & mask);

			// Bits 4, 5 and 6 give PreAlarm, Alarm and AlarmMemory; the other bits are not read.
			var bits = CommunicationUtils.GetBitsFromByte(bytes, 1);

			result.PreAlarm = bits[4];
			result.Alarm = bits[5];
			result.AlarmMemory = bits[6];

			return result;
		}
	}
}

/*
 * Parses 2 bytes per zone into ZoneExtendedStatus objects. The first byte fills the flags
 * inherited from ZoneStatus and the second fills the eight added flags, all through the
 * CollectionResponseBase loop.
 */
using System.Collections.Generic;
using TORDABEX.CalviLia.Common.Entities;

namespace TORDABEX.CalviLia.Communications.Protocol.ResponseEntities
{
	internal class ZoneExtendedStatus : ZoneStatus
	{

		public override string ToString()
		{
			var result = string.Format("Mask: {0}, Fail: {1}, Alim: {2}, Input10s: {3}, PreAlarm: {4}, Alarm: {5}, Alarm24H: {6}, Reserved: {7}",
				this.MASK_IsMasked,
				this.FAIL_DetectorIsKO,
				this.ALIM_Failure,
				this.INPUT_10S_IsOpen,
				this.PRE_ALARM_IsPrealarm,
				this.ALARM_IsInAlarm,
				this.ALARM_24H_IsInAlarm,
				this.NOTUSED_Reserved);

			// The base flags come first, then the extended flags on a new line.
			return base.ToString() + System.Environment.NewLine + result;
		}

		public bool MASK_IsMasked { get; internal set; }
		public bool FAIL_DetectorIsKO { get; internal set; }
		public bool ALIM_Failure { get; internal set; }
		public bool INPUT_10S_IsOpen { get; internal set; }
		public bool PRE_ALARM_IsPrealarm { get; internal set; }
		public bool ALARM_IsInAlarm { get; internal set; }
		public bool ALARM_24H_IsInAlarm { get; internal set; }
		public bool NOTUSED_Reserved { get; internal set; }
	}

	internal class ZoneExtendedStatusResponse : CollectionResponseBase
	{
		#region fields

		private ZoneStatus[] _statuses;
		
		#endregion fields

		#region constants

		/// <summary>
		/// E.g. 6 bytes give 3 zones, whose slices start at 1, 3 and 5.
		/// </summary>
		internal const int BYTES_PER_ZONE = 2;
		
		#endregion constants

		#region properties

		/// <summary>
		/// The array is typed ZoneStatus, so callers must cast an element to ZoneExtendedStatus to
		/// read the extended flags.
		/// </summary>
		internal ZoneStatus[] ZonesExtendedStatuses
		{
			get { return _statuses; }
		}

		protected override int BytesPerItem
		{
			get { return BYTES_PER_ZONE; }
		}

		internal override object[] Statuses
		{
			get { return _statuses; }
		}
		
		#endregion properties
	
		#region protected methods

		protected override void InitializeCollection(int itemsCount)
		{
			_statuses = new ZoneStatus[itemsCount];
		}

		protected override void Add(int i, object zone)
		{
			// A slice converts only to ZoneExtendedStatus; the base type is not enough here.
			_statuses[i] = (ZoneExtendedStatus)zone;
		}

		protected override object FillFields(List<byte> bytes)
		{
			var result = new ZoneExtendedStatus();

			// Bits 0 to 7 of this byte map to the eight ZoneStatus flags in order.
			var bits = CommunicationUtils.GetBitsFromByte(bytes, 1);

			// Zone_IsConnectionLost is not set here and stays false.
			result.Isolation_IsActive = bits[0];
			result.InputAlarm_IsInAlarm = bits[1];
			result.ZoneTamperStatus_IsInAlarm = bits[2];
			result.ZoneTamperAlarm_IsInAlarm = bits[3];
			result.BatteryStatus_IsLow = bits[4];
			result.Supervision_IsInAlarm = bits[5];
			result.ActiveZone_IsActive = bits[6];
			result.LearnedZone_IsLearnt = bits[7];

			// Bits 0 to 7 of the second byte map to the extended flags in order.
			bits = CommunicationUtils.GetBitsFromByte(bytes, 2);

			result.MASK_IsMasked = bits[0];
			result.FAIL_DetectorIsKO = bits[1];
			result.ALIM_Failure = bits[2];
			result.INPUT_10S_IsOpen = bits[3];
			result.PRE_ALARM_IsPrealarm = bits[4];
			result.ALARM_IsInAlarm = bits[5];
			result.ALARM_24H_IsInAlarm = bits[6];
			result.NOTUSED_Reserved = bits[7];

			return result;
		}
		
		#endregion protected methods
	}
}

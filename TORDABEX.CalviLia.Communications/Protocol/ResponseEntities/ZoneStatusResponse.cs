/*
 * Parses a response with one byte per zone into ZoneStatus objects through the
 * CollectionResponseBase loop. Each of the byte's eight bits becomes one flag of the zone.
 */
using System.Collections.Generic;
using TORDABEX.CalviLia.Common.Entities;

namespace TORDABEX.CalviLia.Communications.Protocol.ResponseEntities
{
	/// <summary>
	/// The flags have internal setters, so only this assembly fills them, here in
	/// ZoneStatusResponse and ZoneExtendedStatusResponse.
	/// </summary>
	internal class ZoneStatus : IZoneStatus
	{
		public override string ToString()
		{
			return string.Format("Isolation_IsActive: {0}, InputAlarm_IsInAlarm: {1}, ZoneTamperStatus_IsInAlarm: {2}, ZoneTamperAlarm_IsInAlarm: {3}, BatteryStatus_IsLow: {4}, Supervision_IsInAlarm: {5}, ActiveZone_IsActive: {6}, LearnedZone_IsLearnt: {7}, Zone_IsConnectionLost: {8}",
				this.Isolation_IsActive,
				this.InputAlarm_IsInAlarm,
				this.ZoneTamperStatus_IsInAlarm,
				this.ZoneTamperAlarm_IsInAlarm,
				this.BatteryStatus_IsLow,
				this.Supervision_IsInAlarm,
				this.ActiveZone_IsActive,
				this.LearnedZone_IsLearnt,
				this.Zone_IsConnectionLost);
		}

		public bool Isolation_IsActive { get; internal set; }
		public bool InputAlarm_IsInAlarm { get; internal set; }
		public bool ZoneTamperStatus_IsInAlarm { get; internal set; }
		public bool ZoneTamperAlarm_IsInAlarm { get; internal set; }
		public bool BatteryStatus_IsLow { get; internal set; }
		public bool Supervision_IsInAlarm { get; internal set; }
		public bool ActiveZone_IsActive { get; internal set; }
		public bool LearnedZone_IsLearnt { get; internal set; }
		/// <summary>
		/// Neither FillFields shown sets this flag, so it stays false there.
		/// </summary>
		public bool Zone_IsConnectionLost { get; internal set; }
	}

	internal class ZoneStatusResponse : CollectionResponseBase 
	{
		#region fields

		private ZoneStatus[] _statuses;
		
		#endregion fields

		#region constants

		/// <summary>
		/// E.g. 40 bytes of data give 40 zones.
		/// </summary>
		internal const int BYTES_PER_ZONE = 1;
		
		#endregion constants

		#region properties

		internal ZoneStatus[] ZonesStatuses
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

		protected override void InitializeCollection(int zonesCount)
		{
			_statuses = new ZoneStatus[zonesCount];
		}

		protected override object FillFields(List<byte> bytes)
		{
			var result = new ZoneStatus();

			// Bits 0 to 7 map in order to the eight flags.
			var bits = CommunicationUtils.GetBitsFromBytes(bytes);
			result.Isolation_IsActive = bits[0];
			result.InputAlarm_IsInAlarm = bits[1];
			result.ZoneTamperStatus_IsInAlarm = bits[2];
			result.ZoneTamperAlarm_IsInAlarm = bits[3];
			result.BatteryStatus_IsLow = bits[4];
			result.Supervision_IsInAlarm = bits[5];
			result.ActiveZone_IsActive = bits[6];
			result.LearnedZone_IsLearnt = bits[7];

			return result;
		}

		protected override void Add(int i, object zone)
		{
			_statuses[i] = (ZoneStatus)zone;
		}
		
		#endregion protected methods
	}
}

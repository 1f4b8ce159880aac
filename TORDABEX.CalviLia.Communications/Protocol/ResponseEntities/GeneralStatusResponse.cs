/*
 * Reads the general panel status from fixed positions in the response data: one byte as the panel
 * type and single bits of the three following status bytes as alarm and fault flags.
 */
using System.Collections.Generic;
using TORDABEX.CalviLia.Common.Configurations;
using TORDABEX.CalviLia.Common.Entities;

namespace TORDABEX.CalviLia.Communications.Protocol.ResponseEntities
{
	internal class GeneralStatusResponse : CommandResponseBase
	{
		internal override void Parse(List<byte> data)
		{
			// Positions 6, 9, 10 and 11 are those passed to CommunicationUtils; other bytes are
			// not read.
			this.ControlPanelTypeId = CommunicationUtils.GetByte(data, 6);

			var specificStatusBits = CommunicationUtils.GetBitsFromByte(data, 9);
			this.GeneralLowBatteryStatus = specificStatusBits[2];
			this.GeneralPowerFailureStatus = specificStatusBits[3];

			// Bits 1, 4 and 7 of this byte are read; the others are ignored.
			var oldSpecificStatusBits = CommunicationUtils.GetBitsFromByte(data, 10);
			this.PSTNTelephoneLineStatus = oldSpecificStatusBits[1];
			this.AccessDeniedStatusActive_ForFalseKeyAndCode = oldSpecificStatusBits[4];
			this.GSMStatus = oldSpecificStatusBits[7];

			var oldSpecificStatusBits2 = CommunicationUtils.GetBitsFromByte(data, 11);
			this.GeneralTamperAlarm = oldSpecificStatusBits2[0];
		}


		#region public methods

		public override string ToString()
		{
			return string.Format(
				"Values: [ControlPanelTypeId={0}, GeneralLowBatteryStatus={1}, GeneralPowerFailureStatus={2}, PSTNTelephoneLineStatus={3}, AccessDeniedStatusActive_ForFalseKeyAndCode={4}, GSMStatus={5}, GeneralTamperAlarm={6}]",
				this.ControlPanelTypeId,
				this.GeneralLowBatteryStatus,
				this.GeneralPowerFailureStatus,
				this.PSTNTelephoneLineStatus,
				this.AccessDeniedStatusActive_ForFalseKeyAndCode,
				this.GSMStatus,
				this.GeneralTamperAlarm);
		}
		
		#endregion public methods

		#region properties

		/// <summary>
		/// Unlike the flags below, this setter is public.
		/// </summary>
		public int ControlPanelTypeId { get; set; }

		public bool GeneralLowBatteryStatus { get; private set; }

		public bool GeneralPowerFailureStatus { get; private set; }

		public bool PSTNTelephoneLineStatus { get; private set; }

		public bool AccessDeniedStatusActive_ForFalseKeyAndCode { get; private set; }

		public bool GSMStatus { get; private set; }

		public bool GeneralTamperAlarm { get; private set; }
		
		#endregion properties
	}
}

/*
 * Reads one InputExpansion per 5-byte slot of the response. Each slot supplies two bits that
 * SetPresenceStatus turns into a presence state.
 */
using System.Collections.Generic;
using TORDABEX.CalviLia.Common.Entities;


namespace TORDABEX.CalviLia.Communications.Protocol.ResponseEntities
{
	internal class InputExpansionStatusResponse : CommandResponseBase
	{
		public InputExpansionStatusResponse()
		{
			this.InputExpansions = new List<InputExpansion>();
		}

		#region public methods

		internal override void Parse(List<byte> data)
		{
			// Trailing bytes short of a full slot are ignored, e.g. 12 bytes give 2 expansions.
			var expansionsCount = data.Count / 5;

			for (int i = 0; i < expansionsCount; i++)
			{
				var expansion = new InputExpansion();
				// Each expansion reads byte 3 of its own 5-byte slot. Only its bits 0 and 1 feed
				// the presence state.
				var bits = CommunicationUtils.GetBitsFromByte(data, i * 5 + 3);

				expansion.SetPresenceStatus(bits[0], bits[1]);
				// Parse appends to the list made in the constructor.
				this.InputExpansions.Add(expansion);
			}
		}
		
		#endregion public methods

		#region properties

		public short ExpansionsQuantity
		{
			get { return (short)this.InputExpansions.Count; }
		}

		internal List<InputExpansion> InputExpansions { get; private set; }
		
		#endregion properties
	}


	internal class InputExpansion
	{
		/// <summary>
		/// Parse sets none of these three, so they stay null.
		/// </summary>
		internal bool? TamperStatus { get; set; }
		internal bool? BatteryStatus { get; set; }
		internal bool? ModuleIsPowered { get; set; }


		internal ModulePresenceStatus PresenceStatus { get; private set; }

		internal enum ModulePresenceStatus
		{
			NotRecognisedByTheBus = 0,
			ModuleHasBeenLost = 1,
			ModulePresentOnTheBus = 2,
		}



		/// <summary>
		/// Every combination is covered: a=false, b=false gives NotRecognisedByTheBus; b=true gives
		/// ModuleHasBeenLost whatever a is, e.g. (true, true); a=true, b=false gives
		/// ModulePresentOnTheBus.
		/// </summary>
		internal void SetPresenceStatus(bool a, bool b)
		{
			if (!a && !b)
			{
				this.PresenceStatus = ModulePresenceStatus.NotRecognisedByTheBus;
				return;
			}
			if (b)
			{
				this.PresenceStatus = ModulePresenceStatus.ModuleHasBeenLost;
				return;
			}
			if (a && !b)
			{
				this.PresenceStatus = ModulePresenceStatus.ModulePresentOnTheBus;
				return;
			}
		}
	}
}

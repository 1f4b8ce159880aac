/*
 * Parses 8 bytes per zone into ZoneSettings through the CollectionResponseBase loop, or builds
 * defaults for a model.
 */
using System.Collections.Generic;
using TORDABEX.CalviLia.Common.Entities;
using TORDABEX.CalviLia.Common.Configurations;

namespace TORDABEX.CalviLia.Communications.Protocol.ResponseEntities
{
	internal class ZoneSettingsResponse : CollectionResponseBase
	{
		#region constants

		internal const int BYTES_PER_ZONE = 8 ;
		
		#endregion constants

		#region fields

		private ZoneSettings[] _settings;
		
		#endregion fields

		#region protected properties

		internal ZoneSettings[] Settings
		{
			get { return _settings; }
		}

		protected override int BytesPerItem
		{
			get { return BYTES_PER_ZONE; }
		}

		internal override object[] Statuses
		{
			get { return _settings; }
		}

		#endregion protected properties

		#region protected methods

		protected override void InitializeCollection(int zonesCount)
		{
			_settings = new ZoneSettings[zonesCount];
		}

		protected override object FillFields(List<byte> bytes)
		{
			var settings = new ZoneSettings(MAX_PROGRAMS);
			// Four bytes from position 1 give the program bits, set one by one into
			// RelatedPrograms.
			var bits = CommunicationUtils.GetBitsFromBytes(bytes, 1, 4);
			
			for (int i = 0; i < bits.Count; i++)
				settings.RelatedPrograms[i] = bits[i];

			var value = CommunicationUtils.GetByte(bytes, 5);
			// The byte's numeric value becomes a ZoneStatusType, whether or not a member is
			// defined for it.
			settings.ZoneStatusType = (ZoneStatusType)System.Enum.Parse(typeof(ZoneStatusType), value.ToString());

			// Only bits 0 to 3 are read.
			var flags = CommunicationUtils.GetBitsFromByte(bytes, 6);

			settings.CommonZone = flags[0];
			settings.CoincidingZone = flags[1];
			settings.ZoneCanBePartset = flags[2];
			settings.ZoneCannotBeExcluded = flags[3];

			return settings;
		}

		protected override void Add(int i, object zone)
		{
			_settings[i] = (ZoneSettings)zone;
		}
		
		#endregion protected methods

		#region public methods

		/// <summary>
		/// Every zone defaults to NormallyClosed and is linked to each of the model's programs.
		/// </summary>
		public static ZoneSettingsResponse GetDefaultFor(ICalviLiaModel model)
		{
			int count = model.ZonesQuantity;

			var result = new ZoneSettingsResponse();
			result.InitializeCollection(count);

			for (int zone = 0; zone < count; zone++)
			{
				var settings = new ZoneSettings(MAX_PROGRAMS);
				settings.ZoneStatusType = ZoneStatusType.NormallyClosed;

				// Only the first ProgramsQuantity entries are set; the rest keep their initial
				// value.
				for (int i = 0; i < model.ProgramsQuantity; i++)
					settings.RelatedPrograms[i] = true;

				result.Add(zone, settings);
			}

			return result;
		}
		
		#endregion public methods
	}
}

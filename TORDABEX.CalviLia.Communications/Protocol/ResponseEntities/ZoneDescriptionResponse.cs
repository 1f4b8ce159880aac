/*
 * Gives one description string per 30-byte zone slot, either parsed through the
 * CollectionResponseBase loop or generated by GetDefaultFor.
 */
using System.Collections.Generic;
using TORDABEX.CalviLia.Common.Configurations;
using TORDABEX.CalviLia.Common.Entities;


namespace TORDABEX.CalviLia.Communications.Protocol.ResponseEntities
{
	internal class ZoneDescriptionResponse : CollectionResponseBase
	{
		#region constants

		internal const int BYTES_PER_ZONE = 30;
		
		#endregion constants

		#region fields

		private string[] _descriptions;
		
		#endregion fields

		#region protected properties

		protected override int BytesPerItem
		{
			get { return BYTES_PER_ZONE; }
		}

		internal string[] Descriptions
		{
			get { return this._descriptions; }
		}

		internal override object[] Statuses
		{
			get { return this._descriptions; }
		}

		#endregion protected properties

		#region protected methods
		
		protected override void Add(int i, object zone)
		{
			this._descriptions[i] = (string)zone;
		}

		protected override object FillFields(List<byte> bytes)
		{
			// Each 30-byte slice becomes a string via TrimFromFirstZero.
			return CommunicationUtils.TrimFromFirstZero(bytes);
		}

		protected override void InitializeCollection(int zonesCount)
		{
			this._descriptions = new string[zonesCount];
		}
		
		#endregion protected methods

		#region public methods

		public static ZoneDescriptionResponse GetDefaultFor(ICalviLiaModel model)
		{
			var result = new ZoneDescriptionResponse();

			// Three digits are used above 99 zones, e.g. 128 zones give Z_001 to Z_128 and 64
			// zones give Z_01 to Z_64.
			var digitsFormat = model.ZonesQuantity > 99 ? "D3" : "D2";

			// Allocates the array that the loop fills.
			result.InitializeCollection(model.ZonesQuantity);

			for (int z = 0; z < model.ZonesQuantity; z++)
				result.Descriptions[z] = "Z_" + (z + 1).ToString(digitsFormat);

			return result;
		}
		
		#endregion public methods
	}
}
